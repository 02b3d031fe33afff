// Stand-in for UnityEngine's GameObject: a named node holding a Transform and components, with activation,
// component lookup and SendMessage. A *placeholder* (made by the engine for scene/prefab content that is not
// written) gets a blank component from GetComponent (and GetComponentInChildren/InParent) when it has none, and its
// added components' inspector fields are filled (see Placeholders).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool placeholder;   // stands for scene/prefab content
        internal bool asset;         // a root that is an asset (Resources, bundles): not in the scene, never active
        internal bool dontDestroy;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null, false, false) { }

        internal GameObject(string name, Transform parent, bool placeholder, bool asset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.asset = asset;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (parent is not null)
            {
                transform.parentT = parent;
                parent.children.Add(transform);
            }
            else if (!asset)
            {
                Engine.roots.Add(this);
            }
        }

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfFlag) return false;
                Transform p = transform.parentT;
                return p is null ? !asset : p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (activeInHierarchy != was) Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Engine.BeginBatch();
            try
            {
                Engine.Attach(this, c);
                if (placeholder) Placeholders.Fill(c);
            }
            finally
            {
                Engine.EndBatch();
            }
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // On a placeholder a missing component is added blank, so that scripts of unwritten prefabs exist.
        internal Component AddIfPlaceholder(Type type)
        {
            if (!placeholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return AddComponent(type);
        }

        public Component GetComponent(Type type) => Find(type) ?? AddIfPlaceholder(type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Component GetComponentInChildren(Type type) => FindInChildren(type) ?? AddIfPlaceholder(type);

        Component FindInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = Find(type);
            if (c is not null) return c;
            foreach (Transform child in transform.children)
            {
                c = child.go.FindInChildren(type);
                if (c is not null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.go.Collect(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentT)
                foreach (Component c in t.go.components)
                    if (c is T found) return found;
            return (T)(object)AddIfPlaceholder(typeof(T));
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) received |= Messages.SendWithArg(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finds an active GameObject by name, or by path a/b/c from a root.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                foreach (GameObject r in Engine.roots)
                {
                    if (r.name != parts[0] || !r.activeInHierarchy) continue;
                    Transform t = r.transform.FindExisting(parts[1]);
                    if (t is not null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            foreach (GameObject r in Engine.roots)
            {
                GameObject g = FindActive(r, name);
                if (g is not null) return g;
            }
            return null;
        }

        static GameObject FindActive(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (Transform child in g.transform.children)
            {
                GameObject found = FindActive(child.go, name);
                if (found is not null) return found;
            }
            return null;
        }
    }
}
