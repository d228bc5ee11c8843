// Unity engine stand-in: assets (blank placeholders but for text), Resources from src/Resources,
// JsonUtility, WWW over HttpClient, scenes, and the components that only hold state here
// (camera, canvas, particles, animator, audio, collider). Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
        public string text { get; } = "";
        public byte[] bytes { get; } = new byte[0];
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; } = 100;
        public virtual int height { get; protected set; } = 100;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Format and mipChain are ignored here; in Unity they set the pixel layout and whether
        /// mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Does nothing in this stub, so no screen pixels reach the texture; Unity copies them from
        /// the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>A blank picture: nothing is rendered here.</summary>
        public byte[] EncodeToJPG() => new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
        /// <summary>
        /// Always the same four bytes rather than a whole PNG file; Unity encodes the texture's
        /// pixels.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47 };
    }

    public class Sprite : Object
    {
        /// <summary>
        /// A fixed 100 by 100 rectangle and a new blank texture on every read; in Unity both come
        /// from the sprite itself.
        /// </summary>
        public Rect rect => new Rect(0, 0, 100, 100);
        public Texture2D texture => new Texture2D(100, 100);
    }

    public class AudioClip : Object { }
    public class Font : Object { }
    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static string TextFile(string path)
        {
            var full = Path.Combine(Engine.ResourcesRoot, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            var file = TextFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Unlike Unity, which returns null when no asset is at the path, a GameObject or
                // component request here always gets a blank object, made once per path and
                // reused.
                if (!prefabs.TryGetValue(path, out var prefab) || prefab == null)
                    prefabs[path] = prefab = new GameObject(Path.GetFileName(path), true, true);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
            }
            // Other types with a parameterless constructor get a fresh instance even where no file
            // exists; Unity would return null.
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    /// <summary>Maps public and [SerializeField] fields, lists, arrays and nested [Serializable] classes.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object target)
        {
            var node = JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON parse error: not an object");
            Fill(node, target);
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        static IEnumerable<FieldInfo> Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))));

        static void Fill(JsonObject node, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (node.TryGetPropertyValue(f.Name, out var value))
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonNode node, Type type, object current)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node is JsonValue sv && sv.TryGetValue(out string s) ? s : node.ToJsonString();
            if (type == typeof(bool)) return node.GetValueKind() == JsonValueKind.True || (node.GetValueKind() == JsonValueKind.Number && node.GetValue<double>() != 0);
            if (type.IsEnum) return Enum.ToObject(type, (long)node.GetValue<double>());
            if (type.IsPrimitive || type == typeof(decimal))
                return node.GetValueKind() == JsonValueKind.Number ? Convert.ChangeType(node.GetValue<double>(), type) : Activator.CreateInstance(type);
            if (type.IsArray)
            {
                var items = (node as JsonArray)?.Select(n => Read(n, type.GetElementType(), null)).ToArray() ?? new object[0];
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var n in node as JsonArray ?? new JsonArray()) list.Add(Read(n, type.GetGenericArguments()[0], null));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type) || !(node is JsonObject o)) return current;
            var obj = current ?? Activator.CreateInstance(type, true);
            Fill(o, obj);
            return obj;
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                // Engine object references are written as JSON null; Unity records each one's
                // instance ID.
                case Object _: return null;
            }
            var type = value.GetType();
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
            if (value is IEnumerable seq)
            {
                var array = new JsonArray();
                foreach (var item in seq) array.Add(Write(item));
                return array;
            }
            var obj = new JsonObject();
            foreach (var f in Fields(type)) obj[f.Name] = Write(f.GetValue(value));
            return obj;
        }
    }

    /// <summary>A real HTTP GET through HttpClient; a coroutine that yields it waits until it is done.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        byte[] data;

        public WWW(string url)
        {
            this.url = url;
            task = client.GetByteArrayAsync(url);
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;

        internal void WaitDone()
        {
            try { task.Wait(); } catch (AggregateException) { }
        }

        public string error
        {
            get
            {
                WaitDone();
                return task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timeout" : null;
            }
        }

        public byte[] bytes
        {
            get
            {
                WaitDone();
                return data ??= task.Status == TaskStatus.RanToCompletion ? task.Result : new byte[0];
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);
        public void Dispose() { }

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => System.Net.WebUtility.UrlDecode(s);
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, or null; this stub makes and
        /// caches a camera object when none is cached.
        /// </summary>
        public static Camera main => mainCamera != null ? mainCamera : mainCamera = new GameObject("Main Camera").AddComponent<Camera>();

        /// <summary>The stand-in's screen and world share one set of units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) { }
        public void Emit(EmitParams emitParams, int count) { }
        /// <summary>
        /// A new module with fixed values (10 particles, 1 second) on each read, not the system's
        /// own settings as in Unity.
        /// </summary>
        public MainModule main => new MainModule();

        public struct MainModule
        {
            public int maxParticles => 10;
            public float duration => 1f;
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
        }
    }

    public class Animator : Behaviour
    {
        public string LastState { get; private set; }
        public void Play(string stateName) => LastState = stateName;
        public void SetTrigger(string name) => LastState = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
