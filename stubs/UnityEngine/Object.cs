// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object (or a component that was
// never attached to a GameObject) compares equal to null, as in Unity. Instantiate copies; Destroy acts at the end
// of the frame.
using System;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.go is not null ? c.go.objName : objName; }
            set { if (this is Component c && c.go is not null) c.go.objName = value; else objName = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal bool IsDead => destroyed || (this is Component c && c.go is null);

        static bool IsNull(Object o) => o is null || o.IsDead;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsDead;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Clone(original, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DestroyObject(Object obj) => Engine.Destroy(obj, 0f);

        public static void DestroyObject(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g is not null) g.transform.root.gameObject.dontDestroy = true;
        }
    }
}
