// Unity engine stand-in: the frame loop, the lifecycle, scenes, coroutines, Invoke, Destroy,
// Instantiate and the blank placeholders for what scene and prefab files would have filled in.
// Frames advance only when the host runs them (1/60 s of simulated time each).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>How many blank elements an array field of engine objects gets.</summary>
        public const int BlankArrayLength = 8;
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        static readonly List<Behaviour> deferred = new List<Behaviour>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        static bool building;
        static string pendingScene;

        internal static Action<float, float> TweenUpdate;
        internal static Action TweenReset;

        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        public static string ResourcesRoot { get; set; }
        /// <summary>Every LogError and script exception since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// A fresh process: drops every object (with no messages), scene, timer and the input, and
        /// points the save folder at a path.
        /// </summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (var g in AllObjects().ToArray()) g.destroyed = true;
            foreach (var c in all) c.destroyed = true;
            roots.Clear(); Device.Lines.Clear(); all.Clear(); scenes.Clear(); prefabFields.Clear(); hiddenFields.Clear(); partFields.Clear(); linkFields.Clear(); sharedFields.Clear(); savedStates.Clear(); pendingStart.Clear(); routines.Clear();
            timers.Clear(); doomed.Clear(); deferred.Clear(); Errors.Clear();
            building = false; pendingScene = null; ActiveScene = ""; QuitRequested = false;
            TweenReset?.Invoke();
            Time.Reset();
            Input.Reset();
            Application.persistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
            if (ResourcesRoot == null) ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        public static void RegisterScene(string name, params Type[] rootComponents) => scenes[name] = rootComponents;

        static readonly HashSet<(Type, string)> prefabFields = new HashSet<(Type, string)>();

        /// <summary>Scene data: these fields of the component type hold a prefab (an asset outside the
        /// scene, with no lifecycle until cloned), so their blank is an asset, not a scene child.</summary>
        public static void RegisterPrefabs(Type component, params string[] fields)
        {
            foreach (var f in fields) prefabFields.Add((component, f));
        }

        static readonly HashSet<(Type, string)> hiddenFields = new HashSet<(Type, string)>();

        /// <summary>Scene data: the objects that these fields of the component type refer to are saved
        /// inactive in the scene (a dialog's background, a panel that code shows later).</summary>
        public static void RegisterHidden(Type component, params string[] fields)
        {
            foreach (var f in fields) hiddenFields.Add((component, f));
        }

        static readonly Dictionary<(Type, string), Type> linkFields = new Dictionary<(Type, string), Type>();

        /// <summary>Scene data: these GameObject or Transform fields of the component type refer to the
        /// scene's one object carrying the target component (found, or created once).</summary>
        public static void RegisterLinks(Type component, Type target, params string[] fields)
        {
            foreach (var f in fields) linkFields[(component, f)] = target;
        }

        static readonly Dictionary<(Type, string), (Type owner, string field)> sharedFields = new Dictionary<(Type, string), (Type, string)>();

        /// <summary>Scene data: this field of the component type refers to the same object as that field
        /// of the scene's one owner object, where the scene has one (a mask that several panels share).</summary>
        public static void RegisterShared(Type component, string field, Type owner, string ownerField) =>
            sharedFields[(component, field)] = (owner, ownerField);

        static readonly Dictionary<Type, Action<Component>> savedStates = new Dictionary<Type, Action<Component>>();

        /// <summary>Scene data: how the scene or prefab saved each object carrying the component (hidden,
        /// scaled, a field that holds nothing, a part's setting); applied as it is made, before its blanks.</summary>
        public static void RegisterSaved<T>(Action<T> saved) where T : Component => savedStates[typeof(T)] = c => saved((T)c);

        static readonly HashSet<(Type, string)> partFields = new HashSet<(Type, string)>();

        /// <summary>Scene data: these project-type fields of the component type refer to a part of its
        /// own prefab (a child object), not to the scene's one object of that type.</summary>
        public static void RegisterParts(Type component, params string[] fields)
        {
            foreach (var f in fields) partFields.Add((component, f));
        }

        public static void LoadSceneNow(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var types))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var r in roots.ToArray())
                if (!r.keep) DestroyNow(r);
            ActiveScene = name;
            building = true;
            try
            {
                new GameObject("Canvas", true, false).AddComponent<Canvas>();
                foreach (var t in types)
                    if (!FindAll(t, true).Any()) CreateRoot(t);
            }
            finally { building = false; }
            var wake = deferred.ToList();
            deferred.Clear();
            foreach (var b in wake)
                if (Object.Alive(b) && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        // ---------------------------------------------------------------- the frame

        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            // Only Update and LateUpdate are sent each frame; FixedUpdate, physics and rendering
            // do not run here, unlike Unity.
            foreach (var b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Message(b, "Update");
            RunStarts();
            StepRoutines(false);
            RunTimers();
            TweenUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
            StepRoutines(true);
            // Destruction comes after the end-of-frame coroutines here, so a WaitForEndOfFrame
            // routine still sees an object destroyed earlier in the frame; Unity destroys before
            // rendering and resumes such routines after it, so there the object is already gone.
            foreach (var d in doomed.ToArray())
                if (d.time <= Time.time) { doomed.Remove(d); DestroyNow(d.target); }
            if (pendingScene != null) LoadSceneNow(pendingScene);
            Input.EndFrame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        static IEnumerable<T> Live<T>() where T : Component =>
            all.ToArray().OfType<T>().Where(c => !c.destroyed);

        static void RunStarts()
        {
            foreach (var b in pendingStart.ToArray())
            {
                if (!Object.Alive(b)) { pendingStart.Remove(b); continue; }
                if (b.started || !b.isActiveAndEnabled) continue;
                pendingStart.Remove(b);
                b.started = true;
                if (Message(b, "Start") is IEnumerator e && b is MonoBehaviour m) StartCoroutine(m, e);
            }
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name + argCount), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[(type, name + argCount)] = m;
        }

        /// <summary>Calls a message method (any visibility) if the component has one; a script exception is logged, as in Unity.</summary>
        internal static object Message(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return null;
            return Invoke(m, c, args);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static object CallMethod(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + c.GetType().Name); return null; }
            return Invoke(m, c, new object[0]);
        }

        /// <summary>Sends a message to every live script, e.g. OnApplicationPause(true).</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var b in Live<MonoBehaviour>()) Message(b, name, args);
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
            Broadcast("OnApplicationFocus", !paused);
        }

        /// <summary>OnApplicationQuit on every script, then the loaded scene's objects are destroyed, then the
        /// kept ones (DontDestroyOnLoad), and the prefs are written.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            foreach (var r in roots.OrderBy(r => r.keep).ToArray()) DestroyNow(r);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Register(GameObject go) => AddRoot(go);
        internal static void AddRoot(GameObject go) { if (!go.asset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static int RootIndex(GameObject go) => roots.IndexOf(go);
        internal static void KeepOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static IEnumerable<GameObject> AllObjects() => roots.ToArray().SelectMany(r => r.transform.Walk());

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1 })
                    if (t != null && !go.components.Any(c => t.IsInstanceOfType(c))) AddComponent(go, t);
            var comp = AttachNew(go, type);
            if (go.placeholder && savedStates.TryGetValue(type, out var saved)) saved(comp);
            if (go.placeholder) FillBlankFields(comp);
            if (comp is Behaviour b && go.activeInHierarchy)
            {
                if (building) deferred.Add(b); else Wake(b);
            }
            return comp;
        }

        static Component AttachNew(GameObject go, Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.Attach(go);
            go.components.Add(comp);
            if (!go.asset) all.Add(comp);
            return comp;
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (Object.Alive(b) && b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Message(b, "OnEnable");
            }
            if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in go.transform.Walk().ToArray())
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    if (Object.Alive(b) && g.activeInHierarchy)
                    {
                        if (building) { if (!deferred.Contains(b)) deferred.Add(b); }
                        else Wake(b);
                    }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in go.transform.Walk().ToArray())
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    Disable(b);
        }

        static void Disable(Behaviour b)
        {
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                Message(b, "OnDisable");
            }
            routines.RemoveAll(r => r.owner == b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable"); }
        }

        internal static void Destroy(Object o, float t)
        {
            if (!Object.Alive(o)) return;
            doomed.Add((o, t > 0 ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform tr) o = tr.gameObject;
            if (o is GameObject go)
            {
                var objects = go.transform.Walk().ToArray();
                foreach (var g in objects)
                    foreach (var b in g.components.OfType<Behaviour>().ToArray()) Disable(b);
                foreach (var g in objects)
                    foreach (var b in g.components.OfType<Behaviour>().ToArray())
                        if (b.awoken) Message(b, "OnDestroy");
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                foreach (var g in objects)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Forget(c);
                }
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken) Message(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            all.Remove(c);
            pendingStart.Remove(c as Behaviour);
            routines.RemoveAll(r => r.owner == c);
            timers.RemoveAll(t => t.owner == c);
        }

        // ---------------------------------------------------------------- finding

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
                return AllObjects().Where(g => includeInactive || g.activeInHierarchy);
            return all.ToArray().Where(c => !c.destroyed && type.IsInstanceOfType(c) && !c.gameObject.asset
                                            && (includeInactive || c.gameObject.activeInHierarchy));
        }

        internal static GameObject FindByPath(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Split(new[] { '/' }, 2);
                var root = roots.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
                var t = root?.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>The i-th live, active object (in creation order) carrying a component of the type.</summary>
        public static Component Nth(Type type, int index) =>
            FindAll(type, false).Cast<Component>().Skip(index).FirstOrDefault();

        // ---------------------------------------------------------------- blank placeholders

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            var go = new GameObject(name, true, parent.asset);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static Transform FieldChild(GameObject owner, string name)
        {
            var t = BlankChild(owner, name).transform;
            t.fieldBlank = true;
            return t;
        }

        static Object BlankAsset(Type type, string name)
        {
            var go = new GameObject(name, true, true);
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? go.AddComponent(type) : null;
        }

        static Object Linked(Type target, Type fieldType)
        {
            var c = (Component)(FindAll(target, true).FirstOrDefault() ?? CreateRoot(target));
            return fieldType == typeof(GameObject) ? c.gameObject : (Object)c.transform;
        }

        static Component CreateRoot(Type type) => new GameObject(type.Name, true, false).AddComponent(type);

        internal static Component BlankPart(GameObject go, Type type)
        {
            if (!go.placeholder || go.destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            return AddComponent(go, type);
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (var t = type; t != null && t.Assembly != engineAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static void FillBlankFields(Component comp)
        {
            // In Unity a field that the scene does not set keeps the script's own value; here
            // every empty serialized field of a script type on a placeholder object gets a made-up
            // value instead.
            foreach (var f in ScriptFields(comp.GetType())) FillField(comp, f);
        }

        /// <summary>Fills one field that the code leaves empty as the scene would; returns its value.</summary>
        static object FillField(Component comp, FieldInfo f)
        {
            var value = f.GetValue(comp);
            // An array that only the field initializer made (no element set) is what the scene's
            // serialized array replaces in Unity, so it gets blank elements too.
            bool unset = value is Object[] arr && arr.Length > 0 && arr.All(e => !Object.Alive(e));
            if (value is Object o ? Object.Alive(o) : value != null && !unset) return value;
            var blank = prefabFields.Contains((f.DeclaringType, f.Name)) ? BlankAsset(f.FieldType, f.Name)
                : partFields.Contains((f.DeclaringType, f.Name)) ? BlankObject(f.FieldType, f.Name, comp.gameObject, true)
                : linkFields.TryGetValue((f.DeclaringType, f.Name), out var target) ? Linked(target, f.FieldType)
                : sharedFields.TryGetValue((f.DeclaringType, f.Name), out var shared) && FindAll(shared.owner, true).FirstOrDefault() is Component owner
                    ? FillField(owner, ScriptFields(shared.owner).First(x => x.Name == shared.field))
                : Blank(f.FieldType, f.Name, comp.gameObject, 0);
            if (blank != null) f.SetValue(comp, blank);
            if (hiddenFields.Contains((f.DeclaringType, f.Name)))
                (blank as GameObject ?? (blank as Component)?.gameObject)?.SetActive(false);
            return blank;
        }

        /// <summary>What a scene would have held in a field that the code leaves empty.</summary>
        static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray)
            {
                var element = type.GetElementType();
                if (!typeof(Object).IsAssignableFrom(element)) return Array.CreateInstance(element, 0);
                // Eight distinct blank elements, each on its own child object, where a component
                // made in Unity without scene data would hold an empty array.
                var array = Array.CreateInstance(element, BlankArrayLength);
                for (int i = 0; i < BlankArrayLength; i++)
                    array.SetValue(BlankObject(element, name + i, owner, true), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var element = type.GetGenericArguments()[0];
                if (typeof(Object).IsAssignableFrom(element))
                    for (int i = 0; i < BlankArrayLength; i++) list.Add(BlankObject(element, name + i, owner, true));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return BlankObject(type, name, owner, false);
            if (type.IsClass && !type.IsAbstract && depth < 3 && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var obj = Activator.CreateInstance(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f) && f.GetValue(obj) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(obj, Blank(f.FieldType, f.Name, owner, depth + 1));
                return obj;
            }
            return null;
        }

        static Object BlankObject(Type type, string name, GameObject owner, bool distinct)
        {
            if (type.IsAbstract || type.IsInterface) return null;
            if (type == typeof(GameObject)) return FieldChild(owner, name).gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return FieldChild(owner, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.Assembly == engineAssembly || distinct)
                    return FieldChild(owner, name).gameObject.AddComponent(type);
                if (owner.asset) return null;
                // A script-type component field with no value is pointed at the scene's first such
                // component, with a new root object made for it if none exists; Unity leaves such
                // a field null.
                return FindAll(type, true).FirstOrDefault() ?? CreateRoot(type);
            }
            if (type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            if (place.HasValue)
            {
                copy.transform.position = place.Value.pos;
                copy.transform.rotation = place.Value.rot;
            }
            copy.selfActive = source.selfActive;
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.placeholder, false);
            go.selfActive = false;
            go.tag = source.tag;
            map[source] = go;
            var a = (RectTransform)source.transform;
            var b = (RectTransform)go.transform;
            map[a] = b;
            b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale;
            b.sizeDelta = a.sizeDelta; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot;
            b.offsetMin = a.offsetMin; b.offsetMax = a.offsetMax;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = AttachNew(go, c.GetType());
            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.selfActive = child.gameObject.selfActive;
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engineType) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    var value = f.GetValue(from);
                    if (engineType && value is Events.UnityEventBase) continue;
                    f.SetValue(to, CopyValue(value, map, 0));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Array arr:
                    var newArr = (Array)arr.Clone();
                    for (int i = 0; i < arr.Length; i++) newArr.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                    return newArr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, depth + 1));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsClass && depth < 5 && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public IEnumerator root;
            public object waitOn;
            public float wakeTime;
            public Coroutine handle;
        }

        sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, root = e, handle = new Coroutine() };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        /// <summary>Runs the routine until its next yield, and records what it waits on.</summary>
        static void Step(Routine r)
        {
            while (true)
            {
                if (!routines.Contains(r)) return;
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(r); return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { Finish(r); return; }
                    continue;
                }
                var y = top.Current;
                r.waitOn = y;
                switch (y)
                {
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        r.wakeTime = Time.time + w.seconds; return;
                    case WWW www:
                        // The download is waited for on the spot and the routine goes on in the
                        // same step, whereas Unity resumes it in a later frame once the download
                        // is done.
                        www.WaitDone();
                        continue;
                    default:
                        return;
                }
            }
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            switch (r.waitOn)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case null: return !endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= r.wakeTime;
                case Coroutine c: return !endOfFrame && c.done;
                // Any other yielded object resumes in the next Update pass; there is no fixed-step
                // point to wait for here, unlike Unity.
                default: return !endOfFrame;
            }
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!Object.Alive(r.owner) || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (Ready(r, endOfFrame)) Step(r);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.owner != owner) continue;
                bool match = key is Coroutine c ? r.handle == c
                    : key is IEnumerator e ? r.root == e
                    : key is string s && r.root.GetType().Name.Contains("<" + s + ">");
                if (match) routines.Remove(r);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            timers.Add(new Timer { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            timers.Any(t => t.owner == owner && t.method == method);

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.time < t.time) continue;
                if (!Object.Alive(t.owner)) { timers.Remove(t); continue; }
                if (t.repeat > 0) t.time += t.repeat; else timers.Remove(t);
                if (t.owner.gameObject.activeInHierarchy || !(t.repeat > 0)) CallMethod(t.owner, t.method);
            }
        }
    }
}
