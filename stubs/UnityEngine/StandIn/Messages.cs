// Stand-in for the engine's by-name message dispatch (replacement for the Unity engine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most-derived declaration of a method with this name (private ones of base classes included).
        // arity 0 or 1: exactly that many parameters; -1: either, fewer preferred; 2: one preferred, else none.
        internal static MethodInfo Find(Type type, string name, int arity = -1)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name, arity), out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                {
                    MethodInfo none = null, one = null;
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        int n = m.GetParameters().Length;
                        if (n == 0 && none == null)
                        {
                            none = m;
                        }
                        else if (n == 1 && one == null)
                        {
                            one = m;
                        }
                    }
                    found = arity == 0 ? none : arity == 1 ? one : arity == 2 ? one ?? none : none ?? one;
                }
                s_Cache[(type, name, arity)] = found;
                return found;
            }
        }

        // Calls the message; returns false when the target has no such method. Exceptions are logged.
        // arity as in Find; the value is passed to a one-parameter method (default value when null).
        internal static bool Send(object target, string name, object value, int arity)
        {
            MethodInfo m = Find(target.GetType(), name, arity);
            if (m == null)
            {
                return false;
            }
            Call(target, m, value);
            return true;
        }

        internal static object Invoke(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value != null ? 2 : -1);
            return m == null ? null : Call(target, m, value);
        }

        internal static object Call(object target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (value == null && pt.IsValueType)
                {
                    value = Activator.CreateInstance(pt);
                }
                args = new object[] { value };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
