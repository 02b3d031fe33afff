// Part of the engine stand-in: Instantiate. A deep copy of a GameObject, its children and components; each
// component is made with its class's initializers and copied field by field (public and private, base classes included;
// readonly ones keep their initializers, as Unity does not serialize them) and fields that point at objects inside the
// copied hierarchy are remapped to their copies, also inside arrays, List<T> and [Serializable] objects (which are
// copied, as Unity serializes them: an EventDelegate's target). Delegates are not copied (Unity does not serialize them),
// except inside such an object, where the reference stays. The copy is a root named "<name>(Clone)"; Awake/OnEnable run
// on its active scripts, Start next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            Engine.BeginBatch();
            try
            {
                GameObject root = CopyTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
                foreach ((Component _, Component to) in pairs)
                    if (to is MonoBehaviour b) Engine.Refresh(b);
                return (Object)map[original];
            }
            finally
            {
                Engine.EndBatch();
            }
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(g.name, parent, g.placeholder, false)
            {
                activeSelfFlag = g.activeSelfFlag, layer = g.layer, tag = g.tag, hideFlags = g.hideFlags,
            };
            Transform from = g.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[g] = copy;
            map[from] = to;
            foreach (Component c in g.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in from.children) CopyTree(child.go, to, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
            if (to is MonoBehaviour b) Engine.Register(b);
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Delegate _: return null;
                case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) nl.Add(Remap(item, map));
                    return nl;
                case object o when o.GetType().IsSerializable && o.GetType().IsClass && o.GetType().Assembly != typeof(object).Assembly:
                    object no = MemberwiseCloneMethod.Invoke(o, null);
                    foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(no, Remap(f.GetValue(o), map));
                    return no;
                default: return value;
            }
        }

        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // The fields the game's (and plug-ins') component types declare; the engine's own bookkeeping is not copied.
        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldsOf.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly));
            return fieldsOf[type] = list.ToArray();
        }
    }
}
