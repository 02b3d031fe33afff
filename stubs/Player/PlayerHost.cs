// The player's host (not a Unity type): starts the game (scene table, first scene), runs frames and executes the
// player's commands (click, press, drag, release, type, call, show, wait, scene, quit). Tests use it in-process; Program drives it from
// standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Player
{
    public class PlayerHost
    {
        public const double FrameSeconds = 1.0 / 30;
        public static readonly Assembly GameAssembly = typeof(UICamera).Assembly;

        readonly Capture capture;

        public PlayerHost(TextWriter output = null)
        {
            capture = new Capture(output ?? Console.Out);
        }

        /// <summary>True once the game has ended (quit command, Application.Quit).</summary>
        public bool Ended { get; private set; }

        /// <summary>Starts afresh: resets the engine, registers the scene table and loads the first scene.</summary>
        public void Start(string firstScene = "SplashScene")
        {
            Engine.Reset();
            Engine.Output = capture;
            Ended = false;
            SceneTable.Register();
            Engine.LoadScene(firstScene);
        }

        public void RunFrame()
        {
            if (Ended) return;
            Engine.RunFrame();
            if (Engine.QuitRequested) Quit();
        }

        /// <summary>Runs frames at about 30 per second for that many seconds of real time.</summary>
        public void RunFor(double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!Ended && clock.Elapsed.TotalSeconds < seconds)
            {
                double next = clock.Elapsed.TotalSeconds + FrameSeconds;
                RunFrame();
                double rest = next - clock.Elapsed.TotalSeconds;
                if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }

        /// <summary>OnApplicationQuit on every script, then everything is destroyed.</summary>
        public void Quit()
        {
            if (Ended) return;
            Ended = true;
            Engine.Shutdown();
        }

        /// <summary>Echoes and executes one command line; returns what it printed (the echo excluded).</summary>
        public string Execute(string line)
        {
            Print("> " + line);
            capture.Begin();
            try
            {
                Run(line.Trim());
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
            return capture.End();
        }

        void Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    GameObject target = Touched(rest);
                    if (target != null) UICamera.Notify(target, "OnClick", null);
                    break;
                case "press":
                case "release":
                    GameObject pressed = Touched(rest);
                    if (pressed != null) UICamera.Notify(pressed, "OnPress", words[0] == "press");
                    break;
                case "drag":
                    string[] moved = rest.Split(' ');
                    GameObject dragged = Touched(moved[0]);
                    if (dragged != null && moved.Length == 3)
                        UICamera.Notify(dragged, "OnDrag", new Vector2(float.Parse(moved[1], CultureInfo.InvariantCulture), float.Parse(moved[2], CultureInfo.InvariantCulture)));
                    break;
                case "type":
                    string[] parts = rest.Split(' ', 2);
                    GameObject field = Active(parts[0]);
                    if (field == null) break;
                    string text = parts.Length > 1 ? parts[1] : "";
                    UIInput input = field.GetComponents<UIInput>().FirstOrDefault();
                    InputLabelClickListener labelInput = field.GetComponents<InputLabelClickListener>().FirstOrDefault();
                    if (input != null)
                    {
                        // Typing goes to the input the user tapped: it is the selected one.
                        if (typed != null && typed != input) typed.isSelected = false;
                        typed = input;
                        input.isSelected = true;
                        input.value = text;
                    }
                    else if (labelInput != null) labelInput.setText(text);
                    else Debug.LogError(parts[0] + " has no UIInput");
                    break;
                case "call":
                    Call(rest);
                    break;
                case "show":
                    if (rest.Length == 0)
                        foreach (GameObject r in Engine.Roots) Show(r, 0);
                    else if (Active(rest) is GameObject shown) Show(shown, 0);
                    break;
                case "wait":
                    RunFor(double.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "scene":
                    Print(Application.loadedLevelName);
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Debug.LogError("unknown command: " + words[0]);
                    break;
            }
        }

        // The input last typed into (selected until another is).
        static UIInput typed;

        static void Print(string text) => Debug.Log(text);

        // An active object by name (anywhere) or by path a/b/c (a anywhere, then children by name); a name may end in
        // #N for the N-th (from 1) of that name, as rows made from one prefab share it.
        static GameObject Active(string path)
        {
            string[] names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (names.Length > 0)
                foreach (GameObject start in Nth(ActiveObjects(), names[0]))
                {
                    Transform t = start.transform;
                    for (int i = 1; i < names.Length && t != null; i++)
                        t = Nth(Children(t).Where(c => c.gameObject.activeInHierarchy).Select(c => c.gameObject), names[i]).FirstOrDefault()?.transform;
                    if (t != null) return t.gameObject;
                }
            Debug.LogError("no active object " + path);
            return null;
        }

        // As Active, but a touch reaches nothing on an object whose colliders are all off (one with none, a placeholder, takes it).
        static GameObject Touched(string path)
        {
            GameObject g = Active(path);
            Collider[] colliders = g?.GetComponents<Collider>();
            if (colliders == null || colliders.Length == 0 || colliders.Any(c => c.enabled)) return g;
            Print(path + ": its collider is off, the touch reaches nothing");
            return null;
        }

        static IEnumerable<GameObject> Nth(IEnumerable<GameObject> objects, string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
                return objects.Where(g => g.name == name.Substring(0, hash)).Skip(n - 1).Take(1);
            return objects.Where(g => g.name == name);
        }

        static IEnumerable<Transform> Children(Transform t)
        {
            for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
        }

        static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>(Engine.Roots.Reverse().Select(r => r.transform));
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeInHierarchy) continue;
                yield return t.gameObject;
                foreach (Transform c in Children(t).Reverse()) stack.Push(c);
            }
        }

        // What a user would read: each active object, indented by depth, with its label's text and input's value.
        static void Show(GameObject g, int depth)
        {
            if (!g.activeInHierarchy) return;
            var line = new StringBuilder(new string(' ', depth * 2)).Append(g.name);
            foreach (UILabel label in g.GetComponents<UILabel>()) line.Append(" \"").Append(label.text).Append('"');
            foreach (UIInput input in g.GetComponents<UIInput>()) line.Append(" [").Append(input.value).Append(']');
            Print(line.ToString());
            foreach (Transform c in Children(g.transform)) Show(c.gameObject, depth + 1);
        }

        // call TYPE.METHOD [ARG...]: on the first active component of that type; made as the scene would have it
        // (a placeholder named after the type under the scene root) when there is none.
        static void Call(string text)
        {
            string[] args = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int dot = args.Length == 0 ? -1 : args[0].LastIndexOf('.');
            if (dot <= 0)
            {
                Debug.LogError("call TYPE.METHOD [ARG...]");
                return;
            }
            string typeName = args[0].Substring(0, dot), methodName = args[0].Substring(dot + 1);
            Type type = GameAssembly.GetType(typeName)
                ?? GameAssembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t))
                ?? GameAssembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
            if (type == null)
            {
                Debug.LogError("no type " + typeName);
                return;
            }
            string[] values = args.Skip(1).ToArray();
            MethodInfo method = Methods(type, methodName)
                .Where(m => Fits(m, values.Length))
                .OrderBy(m => m.GetParameters().Length != values.Length)
                .FirstOrDefault();
            if (method == null)
            {
                Debug.LogError("no method " + type.Name + "." + methodName + " taking " + values.Length + " argument(s)");
                return;
            }
            object target = null;
            if (!method.IsStatic)
            {
                Component live = ActiveObjects().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
                if (live == null)
                {
                    Transform parent = Engine.SceneRoot != null ? Engine.SceneRoot.transform : null;
                    live = Engine.NewPlaceholder(type.Name, parent).AddComponent(type);
                }
                target = live;
            }
            ParameterInfo[] ps = method.GetParameters();
            var converted = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                converted[i] = i < values.Length ? Convert(values[i], ps[i].ParameterType) : ps[i].DefaultValue;
            object result = method.Invoke(target, converted);
            if (result is IEnumerator routine && target is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
        }

        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(all))
                    if (m.Name == name && !m.IsGenericMethodDefinition) yield return m;
        }

        static bool Fits(MethodInfo m, int given)
        {
            ParameterInfo[] ps = m.GetParameters();
            return given <= ps.Length && ps.Skip(given).All(p => p.IsOptional);
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(GameObject)) return Active(value);
            if (type.IsEnum)
                return long.TryParse(value, out long n) ? Enum.ToObject(type, n) : Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        // The writer the engine prints to: passes everything on, and keeps a copy while a command runs.
        sealed class Capture : TextWriter
        {
            readonly TextWriter inner;
            StringBuilder copy;

            public Capture(TextWriter inner) { this.inner = inner; }

            public override Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                inner.Write(value);
                copy?.Append(value);
            }

            public override void Write(string value)
            {
                inner.Write(value);
                copy?.Append(value);
            }

            public override void Flush() => inner.Flush();

            public void Begin() => copy = new StringBuilder();

            public string End()
            {
                string text = copy.ToString();
                copy = null;
                return text;
            }
        }
    }
}
