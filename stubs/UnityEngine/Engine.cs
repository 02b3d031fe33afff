// The player's side of the engine stand-in (not a Unity type): the scene table, the frame loop, the root objects,
// the quit request and the output writer. Everything runs on the thread that runs frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action<GameObject>> scenes = new Dictionary<string, Action<GameObject>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float at, Object obj)> delayedDestroys = new List<(float, Object)>();
        static readonly List<MonoBehaviour> batched = new List<MonoBehaviour>();
        static int batchDepth;
        static string pendingLoad;
        static AsyncOperation pendingAsync;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        static TextWriter output = Console.Out;
        internal static readonly object outputLock = new object();

        /// <summary>Where Debug.Log and the engine print (standard output by default).</summary>
        public static TextWriter Output
        {
            get { return output; }
            set { lock (outputLock) output = value ?? Console.Out; }
        }

        /// <summary>
        /// How many placeholder elements an inspector array or list gets, by "Type.field" (the scene's count, where the
        /// code relies on it); the player's scene table sets them. Others stay empty.
        /// </summary>
        public static readonly Dictionary<string, int> PlaceholderCounts = new Dictionary<string, int>();

        /// <summary>
        /// The name of the placeholder an inspector field gets, by "Type.field" (the prefab's own name, where the code
        /// relies on it); the player's scene table sets them. Others are named after the field.
        /// </summary>
        public static readonly Dictionary<string, string> PlaceholderNames = new Dictionary<string, string>();

        /// <summary>
        /// What a scene or prefab holds below the placeholder of an inspector field (of each element, for an array or
        /// list), by "Type.field": called with the field's owner and the new placeholder; the player's scene table sets them.
        /// </summary>
        public static readonly Dictionary<string, Action<Component, GameObject>> PlaceholderContents = new Dictionary<string, Action<Component, GameObject>>();

        /// <summary>
        /// The type of the asset that an untyped Resources.Load gives, by path, where the project's asset is not a
        /// GameObject (a texture); the player's scene table sets them.
        /// </summary>
        public static readonly Dictionary<string, Type> ResourceTypes = new Dictionary<string, Type>();

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers a scene: when it loads, the engine makes a placeholder root named after it and calls populate.</summary>
        public static void RegisterScene(string name, Action<GameObject> populate) => scenes[name] = populate;

        /// <summary>Loads a scene at once (the first scene; the game itself uses Application.LoadLevel).</summary>
        public static void LoadScene(string name)
        {
            pendingLoad = null;
            foreach (GameObject r in roots.ToArray())
                if (!r.dontDestroy) DestroyNow(r);
            Application.loadedLevelName = name;
            var root = SceneRoot = new GameObject(name, null, true, false);
            if (!scenes.TryGetValue(name, out Action<GameObject> populate))
            {
                Debug.Log("Scene " + name + ": no root script in this code");
                return;
            }
            BeginBatch();
            try
            {
                populate(root);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndBatch();
            }
        }

        /// <summary>The placeholder root of the loaded scene (named after it).</summary>
        public static GameObject SceneRoot { get; private set; }

        /// <summary>A placeholder GameObject (scene content that is not written): components added to it get their inspector fields filled.</summary>
        public static GameObject NewPlaceholder(string name, Transform parent) => new GameObject(name, parent, true, false);

        /// <summary>The root GameObjects: the scene's and the DontDestroyOnLoad ones.</summary>
        public static IReadOnlyList<GameObject> Roots => roots.ToArray();

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, scene loads.</summary>
        public static void RunFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastFrame < 0 ? 0.02f : (float)Math.Min(now - lastFrame, 0.1);
            lastFrame = now;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;

            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
                if (b.live && !b.started)
                {
                    b.started = true;
                    Messages.Call(b, Messages.Of(b).Start);
                }
            Each(all, t => t.FixedUpdate);
            Each(all, t => t.Update);
            Coroutines.Tick(false);
            Each(all, t => t.LateUpdate);
            Coroutines.Tick(true);

            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].at <= Time.time)
                {
                    destroyQueue.Add(delayedDestroys[i].obj);
                    delayedDestroys.RemoveAt(i);
                }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }

            if (pendingAsync != null)
            {
                pendingAsync.progress = Math.Max(pendingAsync.progress, 0.9f);
                if (pendingAsync.allowSceneActivation)
                {
                    AsyncOperation op = pendingAsync;
                    pendingAsync = null;
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLoad != null) LoadScene(pendingLoad);
        }

        static void Each(MonoBehaviour[] all, Func<Messages.Table, System.Reflection.MethodInfo> message)
        {
            foreach (MonoBehaviour b in all)
                if (b.live && b.started && !b.destroyed) Messages.Call(b, message(Messages.Of(b)));
        }

        /// <summary>Ends the game as Unity does on quit: OnApplicationQuit on every script, then everything is destroyed.</summary>
        public static void Shutdown()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken) Messages.Call(b, Messages.Of(b).OnApplicationQuit);
            foreach (GameObject r in roots.ToArray()) DestroyNow(r);
            QuitRequested = true;
        }

        /// <summary>Forgets every object, scene, pending load and setting (for starting afresh in the same process).</summary>
        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) DestroyNow(r);
            roots.Clear();
            behaviours.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            batched.Clear();
            batchDepth = 0;
            Coroutines.Clear();
            pendingLoad = null;
            pendingAsync = null;
            QuitRequested = false;
            SceneRoot = null;
            Application.loadedLevelName = "";
            Time.time = 0;
            Time.frameCount = 0;
            lastFrame = -1;
            PlayerPrefs.Unload();
            Resources.Unload();
        }

        internal static void RequestLoad(string name) => pendingLoad = name;

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            pendingAsync = new AsyncOperation { sceneName = name };
            return pendingAsync;
        }

        // While a batch is open (scene load, placeholder filling, Instantiate) Awake/OnEnable wait until it closes,
        // so that every field of the new objects is set before any of them wakes, as in a Unity scene load.
        internal static void BeginBatch() => batchDepth++;

        internal static void EndBatch()
        {
            if (--batchDepth > 0) return;
            while (batched.Count > 0)
            {
                MonoBehaviour[] wake = batched.ToArray();
                batched.Clear();
                foreach (MonoBehaviour b in wake) Refresh(b);
            }
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour b)
            {
                Register(b);
                Refresh(b);
            }
        }

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        // Brings a script's Awake/OnEnable/OnDisable state in line with its object's activity and its enabled flag.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.go is null || b.destroyed) return;
            if (batchDepth > 0)
            {
                batched.Add(b);
                return;
            }
            if (!b.awoken && b.go.activeInHierarchy)
            {
                b.awoken = true;
                Messages.Call(b, Messages.Of(b).Awake);
                if (b.go is null || b.destroyed) return;
            }
            bool want = b.awoken && b.enabledFlag && b.go.activeInHierarchy;
            if (want == b.live) return;
            b.live = want;
            Messages.Call(b, want ? Messages.Of(b).OnEnable : Messages.Of(b).OnDisable);
        }

        internal static void RefreshTree(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    Refresh(b);
                    if (!active) Coroutines.StopAll(b);
                }
            foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.go);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            if (delay > 0) delayedDestroys.Add((Time.time + delay, obj));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                Transform p = g.transform.parentT;
                if (p is null) roots.Remove(g);
                else p.children.Remove(g.transform);
                Disable(g);
                Kill(g);
            }
            else if (obj is Transform t) DestroyNow(t.go);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) Retire(b);
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Disable(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    Coroutines.StopAll(b);
                    if (b.live)
                    {
                        b.live = false;
                        Messages.Call(b, Messages.Of(b).OnDisable);
                    }
                }
            foreach (Transform child in g.transform.children.ToArray()) Disable(child.go);
        }

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.go);
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Messages.Call(b, Messages.Of(b).OnDestroy);
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        static void Retire(MonoBehaviour b)
        {
            Coroutines.StopAll(b);
            if (b.live)
            {
                b.live = false;
                Messages.Call(b, Messages.Of(b).OnDisable);
            }
            if (b.awoken) Messages.Call(b, Messages.Of(b).OnDestroy);
        }
    }
}
