// Part of the engine stand-in: fills the unassigned inspector fields of a component added to a placeholder
// GameObject, as a scene or prefab would have them. Inspector fields: instance fields that are public or
// [SerializeField], not readonly, not [NonSerialized], not [HideInInspector]. A null GameObject (or Object) field
// gets a blank placeholder child named after the field; a null field of a concrete Component type (not the bare
// Component/Behaviour/MonoBehaviour) a placeholder child with that component (filled the same way, skipping types
// already being filled up the chain, to a depth of 6); a Texture or Texture2D field a blank texture (the art a scene
// assigns); strings become "". Engine.PlaceholderNames may give a field's placeholder another name (the prefab's own,
// where the code relies on it), by "Type.field" ("Type.field_0"... for an array's elements), and
// Engine.PlaceholderContents what it holds (children the code looks up). An array or list (also one its field
// initializer left empty) gets as many placeholder elements, named field_0, field_1..., as Engine.PlaceholderCounts
// gives for "Type.field" — the scene's count, for arrays whose length the code relies on — and none otherwise; for
// a field of one object, a count there is how many blank children (Child0, Child1...) the scene gives that object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 6;
        static readonly List<Type> filling = new List<Type>();
        static readonly Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

        internal static void Fill(Component c)
        {
            if (filling.Count >= MaxDepth) return;
            filling.Add(c.GetType());
            try
            {
                foreach (FieldInfo f in InspectorFields(c.GetType()))
                {
                    object current = f.GetValue(c);
                    if (current is not null && !(current is IList list && list.Count == 0 && Count(f) > 0)) continue;
                    try
                    {
                        object value = Make(f, c);
                        if (value is not null) f.SetValue(c, value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        static int Count(FieldInfo f) => Engine.PlaceholderCounts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out int n) ? n : 0;

        static object Make(FieldInfo f, Component owner)
        {
            Type t = f.FieldType;
            if (t == typeof(string)) return "";
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(t.GetElementType(), Count(f));
                for (int i = 0; i < array.Length; i++) array.SetValue(Element(t.GetElementType(), owner, f, f.Name + "_" + i), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                for (int i = 0, n = Count(f); i < n; i++) list.Add(Element(t.GetGenericArguments()[0], owner, f, f.Name + "_" + i));
                return list;
            }
            object one = Element(t, owner, f, f.Name);
            Transform parent = (one as Component)?.transform ?? (one as GameObject)?.transform;
            for (int i = 0, n = Count(f); parent is not null && i < n; i++) parent.GetChild(i);
            return one;
        }

        static object Element(Type t, Component owner, FieldInfo f, string name)
        {
            if (t == typeof(GameObject) || t == typeof(Object)) return Child(owner, f, name);
            if (t == typeof(Transform)) return Child(owner, f, name).transform;
            if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(2, 2);
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || filling.Contains(t)
                || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            return Child(owner, f, name).AddComponent(t);
        }

        // A placeholder named after the field (or the element), or as Engine.PlaceholderNames gives, with what
        // Engine.PlaceholderContents gives it.
        static GameObject Child(Component owner, FieldInfo f, string name)
        {
            string type = f.DeclaringType.Name + ".";
            var g = new GameObject(Engine.PlaceholderNames.TryGetValue(type + name, out string given) ? given : name, owner.transform, true, false);
            if (Engine.PlaceholderContents.TryGetValue(type + f.Name, out Action<Component, GameObject> content)) content(owner, g);
            return g;
        }

        static FieldInfo[] InspectorFields(Type type)
        {
            if (fieldsOf.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                        && !f.IsDefined(typeof(HideInInspector)))
                        list.Add(f);
            return fieldsOf[type] = list.ToArray();
        }

        // Blank asset placeholders: Resources.Load and asset bundles.
        internal static GameObject Asset(string name) => new GameObject(name, null, true, true);
    }
}
