// Stand-in for UnityEngine's inspector attributes (Header, HideInInspector, SerializeField, PropertyAttribute)
// and AndroidJavaProxy (no JVM: the Android plug-in stand-ins call a proxy through Invoke, by method name, as
// Unity does when the Java side calls the interface).
using System;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class AndroidJavaProxy
    {
        readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        // Calls the proxy's method of that name whose parameters take the arguments (null fits any reference type);
        // its return value, or null. No such method: an exception, as in Unity.
        public virtual object Invoke(string methodName, object[] args)
        {
            args ??= Array.Empty<object>();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (MethodInfo method in GetType().GetMethods(flags))
            {
                if (method.Name != methodName || !Fits(method.GetParameters(), args)) continue;
                try
                {
                    return method.Invoke(this, args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            throw new Exception("No such proxy method: " + GetType().FullName + "." + methodName + " (" + javaInterface + ")");
        }

        static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }
    }
}
