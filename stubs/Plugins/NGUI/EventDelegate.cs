// Stand-in for NGUI's EventDelegate: a handler held either as a Callback delegate or as a target script and a
// method name (with settable parameter values); lists of them are what buttons, inputs and tweens run.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>A value handed to the target method's parameter of the same position.</summary>
    [Serializable]
    public class Parameter
    {
        public object value;
    }

    private readonly Callback callback;

    private readonly MethodInfo method;

    public MonoBehaviour target;

    public string methodName;

    public Parameter[] parameters;

    /// <summary>Removed from its list after it has run once.</summary>
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        callback = call;
        parameters = new Parameter[0];
    }

    /// <summary>The method of that name on the target (public or not); one Parameter per method parameter.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
        {
            method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        }
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
            parameters = new Parameter[0];
            return;
        }
        ParameterInfo[] infos = method.GetParameters();
        parameters = new Parameter[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            parameters[i] = new Parameter();
            if (infos[i].ParameterType.IsValueType)
            {
                parameters[i].value = Activator.CreateInstance(infos[i].ParameterType);
            }
        }
    }

    /// <summary>Runs the handler; a target script that was destroyed is not called. True when something ran.</summary>
    public bool Execute()
    {
        if (callback != null)
        {
            callback();
            return true;
        }
        if (method == null || target == null)
        {
            return false;
        }
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            args[i] = parameters[i].value;
        }
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    /// <summary>Runs every handler of the list (those added while it runs wait for the next time); one-shots leave it.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate del in list)
        {
            if (del != null && del.callback == callback)
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Contains(ev))
        {
            list.Add(ev);
        }
    }

    /// <summary>Makes the callback the list's only handler.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }
}
