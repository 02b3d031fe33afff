// Stand-in for UnityEngine's Transform: the hierarchy (parent, children, Find by name or a/b/c path) and local and
// world position/rotation/scale. World values apply the parent chain simply: position = parent position + parent
// scale * local position (rotation is not applied to positions). On a placeholder, Find/FindChild of a missing
// child creates a placeholder child of that name, and GetChild past the last child creates blank ones up to it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero, ls = Vector3.one, le = Vector3.zero;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; le = value.eulerAngles; }
        }

        // Read back in [0, 360), as Unity gives them.
        public Vector3 localEulerAngles
        {
            get { return new Vector3(Angle(le.x), Angle(le.y), Angle(le.z)); }
            set { le = value; lr = Quaternion.Euler(value); }
        }

        static float Angle(float a) => (a % 360 + 360) % 360;

        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 position
        {
            get { return parentT is null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? lr : parentT.rotation * lr; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p) => Divide(p - position, lossyScale);

        public Vector3 TransformVector(float x, float y, float z) => Vector3.Scale(lossyScale, new Vector3(x, y, z));

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform t = p; t is not null; t = t.parentT)
                if (t == this) return;   // would make a cycle
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentT is null) Engine.roots.Remove(go);
            else parentT.children.Remove(this);
            parentT = p;
            if (p is null) Engine.roots.Add(go);
            else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p is null ? ws : Divide(ws, p.lossyScale);
            }
            if (go.activeInHierarchy != wasActive) Engine.RefreshTree(go);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT is not null) t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;

        // On a placeholder a child past the last one is made blank (with those before it), as Find makes a missing one.
        public Transform GetChild(int index)
        {
            while (go.placeholder && index >= children.Count && index >= 0) new GameObject("Child" + children.Count, this, true, false);
            return children[index];
        }

        public Transform Find(string name) => FindOrMake(name);

        public Transform FindChild(string name) => FindOrMake(name);

        // Direct child by name, or a path a/b/c; never creates.
        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Child(part);
                if (t is null) return null;
            }
            return t;
        }

        Transform Child(string name)
        {
            foreach (Transform c in children)
                if (c.go.name == name) return c;
            return null;
        }

        Transform FindOrMake(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Child(part);
                if (next is null)
                {
                    if (!t.go.placeholder) return null;
                    next = new GameObject(part, t, true, false).transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
