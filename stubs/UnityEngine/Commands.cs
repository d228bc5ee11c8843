// Unity engine stand-in: the typed commands that drive the loop (ENGINE.md), for the start and
// the tests alike: frames, call, press, enter, release, key, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class Engine
    {
        static GameObject pressed;

        /// <summary>Reads commands until the input ends or quit; each command but frames runs one frame after it.</summary>
        public static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while (!QuitRequested && (line = input.ReadLine()) != null)
                Execute(line, output);
        }

        public static void Execute(string line, TextWriter output)
        {
            int hash = line.IndexOf(" #", StringComparison.Ordinal);
            line = (line.TrimStart().StartsWith("#") ? "" : hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (line.Length == 0) return;
            var parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "frames": Frames(int.Parse(arg)); return;
                    case "call": Call(arg, output); break;
                    case "press": Press(arg, output); break;
                    case "enter": Enter(arg, output); break;
                    case "release": Release(output); break;
                    case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                    case "show": Show(output); break;
                    case "quit": Quit(); return;
                    default: output.WriteLine("error: unknown command " + parts[0]); return;
                }
            }
            catch (Exception e) when (!(e is TargetInvocationException))
            {
                output.WriteLine("error: " + e.Message);
                return;
            }
            Frame();
        }

        public static void Show(TextWriter output)
        {
            output.WriteLine("scene " + ActiveScene);
            foreach (var g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var t in g.components.OfType<UI.Text>())
                    if (t.enabled && !string.IsNullOrEmpty(t.text))
                        output.WriteLine(PathOf(g) + ": " + t.text.Replace("\r", "").Replace("\n", "\\n"));
            }
        }

        public static string PathOf(GameObject g) =>
            g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        static readonly Dictionary<string, Type> typeNames = new Dictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (typeNames.TryGetValue(name, out var type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft"))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                .OrderBy(t => t.Assembly == engineAssembly ? 1 : 0).FirstOrDefault();
            if (type == null) throw new ArgumentException("no component type " + name);
            return typeNames[name] = type;
        }

        /// <summary>"Type" or "Type#i": the i-th live, active object carrying that component.</summary>
        public static Component Target(string spec)
        {
            var bits = spec.Split('#');
            int index = bits.Length > 1 ? int.Parse(bits[1]) : 0;
            // "Type!": hidden objects count too, as a scene button wired to a hidden dialog reaches it.
            if (bits[0].EndsWith("!")) return FindAll(FindType(bits[0].TrimEnd('!')), true).Cast<Component>().Skip(index).FirstOrDefault() ?? throw new ArgumentException("no " + spec);
            // A name that no component type has names a scene object (e.g. a dialog's dismissObject).
            try { FindType(bits[0]); }
            catch (ArgumentException) { return AllObjects().Where(g => g.name == bits[0] && g.activeInHierarchy).Skip(index).FirstOrDefault()?.transform ?? throw new ArgumentException("no component type or active object " + spec); }
            return Nth(FindType(bits[0]), index) ?? throw new ArgumentException("no active " + spec);
        }

        static void Call(string arg, TextWriter output)
        {
            var parts = arg.Split(new[] { ' ' }, 2);
            int dot = parts[0].LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("call Type[#i].Method [args]");
            var target = Target(parts[0].Substring(0, dot));
            if (!Interactable(target.gameObject)) throw new ArgumentException(parts[0].Substring(0, dot) + " is not interactable");
            string method = parts[0].Substring(dot + 1);
            var args = parts.Length > 1 ? SplitArgs(parts[1]) : new List<string>();
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == method && x.GetParameters().Count(p => !p.HasDefaultValue) <= args.Count && x.GetParameters().Length >= args.Count)
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault()
                ?? throw new ArgumentException("no public method " + method + " on " + target.GetType().Name + " taking " + args.Count + " arguments");
            var ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            var result = Invoke(m, target, values);
            if (m.ReturnType != typeof(void) && !(result is System.Collections.IEnumerator))
                output.WriteLine("= " + (result ?? "null"));
        }

        static List<string> SplitArgs(string s)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in s)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (ch == ' ' && !quoted) { if (any) list.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            if (any) list.Add(sb.ToString());
            return list;
        }

        static object Convert(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return int.TryParse(s, out int n) ? Enum.ToObject(type, n) : Enum.Parse(type, s);
            if (typeof(Component).IsAssignableFrom(type)) return Target(s);
            if (type == typeof(GameObject)) return Target(s).gameObject;
            return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        static void Press(string spec, TextWriter output)
        {
            var go = Target(spec).gameObject;
            pressed = go;
            Input.Press(go);
            // Every active script on the target gets OnMouseDown, collider or not; Unity sends it
            // only to an object with a collider under the mouse.
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.isActiveAndEnabled) Message(b, "OnMouseDown");
        }

        static void Enter(string spec, TextWriter output)
        {
            var go = Target(spec).gameObject;
            Input.MoveTo(go);
            // OnMouseEnter likewise reaches every active script on the target with no collider
            // test, where Unity needs a collider under the pointer.
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.isActiveAndEnabled) Message(b, "OnMouseEnter");
        }

        /// <summary>As Unity's event system: no tap reaches an object whose Button is not interactable, or that
        /// sits under a CanvasGroup that is not.</summary>
        static bool Interactable(GameObject go)
        {
            if (go.components.OfType<UI.Button>().Any(b => !b.interactable)) return false;
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.components.OfType<CanvasGroup>().Any(g => !g.interactable)) return false;
            return true;
        }

        static void Release(TextWriter output)
        {
            Input.Release();
            if (pressed == null) return;
            foreach (var b in pressed.components.OfType<MonoBehaviour>().ToArray())
                if (b.isActiveAndEnabled) Message(b, "OnMouseUp");
            // As Unity's event system: the pointer let go on the object it pressed clicks that object.
            if (Input.PointerObject == pressed && !Interactable(pressed) && pressed.components.OfType<EventSystems.IPointerClickHandler>().Any())
                output.WriteLine("error: " + pressed.name + " is not interactable");
            else if (Input.PointerObject == pressed)
                foreach (var h in pressed.components.OfType<EventSystems.IPointerClickHandler>().ToArray())
                    if (((Behaviour)h).isActiveAndEnabled) h.OnPointerClick(new EventSystems.PointerEventData(EventSystems.EventSystem.current));
            pressed = null;
        }
    }
}
