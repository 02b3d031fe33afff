// Part of the engine stand-in: finds the message methods a script declares (Awake, Update, ... and SendMessage
// targets) by reflection on its most-derived type, public or not, inherited or not, once per type, and calls them
// the way Unity does: an exception is printed and the caller goes on; an IEnumerator result starts a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal sealed class Table
        {
            internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        }

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Table> tables = new Dictionary<Type, Table>();
        static readonly Dictionary<(Type, string), MethodInfo[]> targets = new Dictionary<(Type, string), MethodInfo[]>();

        internal static Table Of(MonoBehaviour b)
        {
            if (b.messages != null) return b.messages;
            Type t = b.GetType();
            if (!tables.TryGetValue(t, out Table table))
            {
                table = new Table
                {
                    Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                    FixedUpdate = Find(t, "FixedUpdate", 0), Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
                    OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
                    OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                };
                tables[t] = table;
            }
            return b.messages = table;
        }

        // The most-derived method of that name with that many parameters, below MonoBehaviour.
        static MethodInfo Find(Type t, string name, int parameters)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters) return m;
            return null;
        }

        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        // SendMessage: a one-parameter method taking the value, else a parameterless one. True when one was found.
        internal static bool SendWithArg(MonoBehaviour b, string name, object value)
        {
            Type t = b.GetType();
            if (!targets.TryGetValue((t, name), out MethodInfo[] pair))
                targets[(t, name)] = pair = new[] { Find(t, name, 1), Find(t, name, 0) };
            MethodInfo one = pair[0];
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value))
                {
                    Call(b, one, new[] { value });
                    return true;
                }
            }
            if (pair[1] == null) return false;
            Call(b, pair[1]);
            return true;
        }
    }
}
