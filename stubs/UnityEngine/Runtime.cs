// Unity engine stand-in: time, input, screen, application, device, log, prefs and yield
// instructions. Time is simulated (ENGINE.md); what would reach the device writes a log line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This stub returns the simulated unscaled time, which grows by Engine.FrameTime each
        /// frame; Unity reads a real clock here.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    /// <summary>The pointer is the mouse (button 0), placed on the object that the host presses or enters.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool down, held, up;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>The object under the pointer (the last one pressed or entered).</summary>
        public static GameObject PointerObject { get; private set; }
        /// <summary>
        /// This stub always reports zero touches; on a phone, Unity counts the fingers on the
        /// screen.
        /// </summary>
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Unlike Unity, which reports a key on every frame it is held, this stub reads the same
        /// per-frame set as GetKeyDown, so it is true only on the frame the key went down.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 can ever be pressed in this stub, so it always reports false for buttons 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        internal static void Press(GameObject go) { MoveTo(go); down = held = true; }
        internal static void MoveTo(GameObject go) { PointerObject = go; mousePosition = go.transform.position; }
        internal static void Release() { held = false; up = true; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            down = up = false;
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            PointerObject = null;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size and dpi are fixed here, where Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
    }

    public enum SystemLanguage { English = 10, German = 15, Unknown = 42 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "save";
        /// <summary>
        /// The version, identifier, platform and editor flag are fixed values in this stub, not
        /// read from the build.
        /// </summary>
        public static string version => "1.0";
        public static string identifier => "com.example.wordpuzzle";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        /// <summary>The device language: German when the host's culture is German, else English.</summary>
        public static SystemLanguage systemLanguage =>
            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? SystemLanguage.German : SystemLanguage.English;

        public static void Quit() => Engine.Quit();

        /// <summary>
        /// Unity opens the URL, while this stub only writes a device log line.
        /// </summary>
        public static void OpenURL(string url) => Device.Log("OpenURL " + url);
    }

    /// <summary>Where a call would reach the phone or another program: one log line on standard error.</summary>
    public static class Device
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Log(string what)
        {
            Lines.Add(what);
            Console.Error.WriteLine("[device] " + what);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The model, system and identifier are fixed strings here, where Unity reads them from the
        /// device.
        /// </summary>
        public static string deviceModel => "StandIn Phone";
        public static string operatingSystem => "Android OS 10 / API-29";
        public static string deviceUniqueIdentifier => "standin-device";
    }

    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";
        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        /// <summary>
        /// The context argument is ignored here; in the Unity editor it selects that object when
        /// the message is clicked.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(Text(message));
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Engine.LogException(e);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    /// <summary>Kept in persistentDataPath/playerprefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.unscaledTime + time;
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Device.Log("new " + className + "(" + string.Join(", ", args) + ")");
        }

        // As in Unity, a lone null argument comes as a null array and passes one null.
        public void Call(string method, params object[] args) =>
            Device.Log(className + "." + method + "(" + string.Join(", ", args ?? new object[1]) + ")");

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return StandIns.AndroidSide.Answer(className, method, args ?? new object[1]) is T answer ? answer : default;
        }

        /// <summary>
        /// This stub always returns the default of T, where Unity reads the field from the Java
        /// object.
        /// </summary>
        public T Get<T>(string field) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string method, params object[] args) => Call(method, args);

        public T CallStatic<T>(string method, params object[] args) => Call<T>(method, args);

        public T GetStatic<T>(string field)
        {
            Device.Log(className + "." + field);
            // Only a request for an AndroidJavaObject gives a value, and that value is a new stub
            // object named after the field; every other type gets its default, where Unity reads
            // the static field.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default;
        }
    }
}
