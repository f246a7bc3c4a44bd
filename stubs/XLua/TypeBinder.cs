// Stand-in for XLua's reflection binding of types without a generated wrap (replacement for the XLua runtime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>Members of one C# type reached from Lua by reflection: fields, properties, methods with overloads, events, indexers, constructors, operators.</summary>
    internal sealed class TypeBinder
    {
        /// <summary>
        /// Seven operators are bound here; XLua's own reflection binding also maps op_Modulus to
        /// __mod, which this stub does not bind.
        /// </summary>
        const BindingFlags InstanceFlags = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags StaticFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        static readonly Dictionary<Type, TypeBinder> s_Binders = new Dictionary<Type, TypeBinder>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<string, List<MethodInfo>> s_Extensions = new Dictionary<string, List<MethodInfo>>();
        static int s_ExtensionAssemblyCount;
        static readonly string[][] s_OperatorNames =
        {
            new[] { "__add", "op_Addition" }, new[] { "__sub", "op_Subtraction" }, new[] { "__mul", "op_Multiply" },
            new[] { "__div", "op_Division" }, new[] { "__unm", "op_UnaryNegation" }, new[] { "__lt", "op_LessThan" },
            new[] { "__le", "op_LessThanOrEqual" },
        };
        internal static readonly LuaDLL.lua_CSFunction ToStringFunction = ObjectToString;
        internal static readonly LuaDLL.lua_CSFunction CombineDelegates = L => DelegateOp(L, true);
        internal static readonly LuaDLL.lua_CSFunction RemoveDelegate = L => DelegateOp(L, false);

        readonly Type m_Type;
        readonly Dictionary<string, object> m_InstanceMembers = new Dictionary<string, object>();
        readonly Dictionary<string, object> m_StaticMembers = new Dictionary<string, object>();
        internal readonly LuaDLL.lua_CSFunction Index, NewIndex, StaticIndex, StaticNewIndex, Construct, CallDelegate, Equal, Length;
        internal readonly List<KeyValuePair<string, LuaDLL.lua_CSFunction>> Operators = new List<KeyValuePair<string, LuaDLL.lua_CSFunction>>();

        TypeBinder(Type type)
        {
            m_Type = type;
            Index = DoIndex;
            NewIndex = DoNewIndex;
            StaticIndex = DoStaticIndex;
            StaticNewIndex = DoStaticNewIndex;
            Construct = DoConstruct;
            CallDelegate = DoCallDelegate;
            Equal = DoEqual;
            if (type.IsArray || typeof(ICollection).IsAssignableFrom(type))
            {
                Length = DoLength;
            }
            foreach (string[] op in s_OperatorNames)
            {
                MethodBase[] ms = Array.FindAll(type.GetMethods(BindingFlags.Public | BindingFlags.Static), m => m.Name == op[1]);
                if (ms.Length > 0)
                {
                    bool unary = op[0] == "__unm";
                    string name = op[1];
                    Operators.Add(new KeyValuePair<string, LuaDLL.lua_CSFunction>(op[0], L =>
                    {
                        if (unary)
                        {
                            LuaAPI.lua_settop(L, 1);
                        }
                        return Invoke(L, Translator(L), ms, 1, null, name);
                    }));
                }
            }
        }

        internal static TypeBinder Get(Type type)
        {
            lock (s_Binders)
            {
                TypeBinder b;
                if (!s_Binders.TryGetValue(type, out b))
                {
                    b = new TypeBinder(type);
                    s_Binders.Add(type, b);
                }
                return b;
            }
        }

        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                Type t;
                if (s_Types.TryGetValue(name, out t))
                {
                    return t;
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = asm.GetType(name, false);
                    if (t != null && t.IsPublic && !t.IsGenericTypeDefinition)
                    {
                        break;
                    }
                    t = null;
                }
                s_Types[name] = t;
                return t;
            }
        }

        /// <summary>Public extension methods (of the loaded non-framework assemblies) named name that accept type as "this".</summary>
        static MethodBase[] FindExtensionMethods(Type type, string name)
        {
            lock (s_Extensions)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length != s_ExtensionAssemblyCount)
                {
                    s_ExtensionAssemblyCount = assemblies.Length;
                    s_Extensions.Clear();
                    foreach (Assembly asm in assemblies)
                    {
                        string an = asm.GetName().Name;
                        if (asm.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard")
                        {
                            continue;
                        }
                        Type[] types;
                        try
                        {
                            types = asm.GetExportedTypes();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        foreach (Type t in types)
                        {
                            if (!t.IsSealed || !t.IsAbstract || t.IsGenericTypeDefinition || !t.IsDefined(typeof(ExtensionAttribute), false))
                            {
                                continue;
                            }
                            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                            {
                                if (mi.IsDefined(typeof(ExtensionAttribute), false) && !mi.IsGenericMethodDefinition)
                                {
                                    List<MethodInfo> list;
                                    if (!s_Extensions.TryGetValue(mi.Name, out list))
                                    {
                                        s_Extensions[mi.Name] = list = new List<MethodInfo>();
                                    }
                                    list.Add(mi);
                                }
                            }
                        }
                    }
                }
                List<MethodInfo> named;
                if (!s_Extensions.TryGetValue(name, out named))
                {
                    return new MethodBase[0];
                }
                return named.FindAll(mi => mi.GetParameters()[0].ParameterType.IsAssignableFrom(type)).ToArray();
            }
        }

        static ObjectTranslator Translator(IntPtr L)
        {
            return ObjectTranslatorPool.Instance.Find(L);
        }

        // --- member lookup ---

        object FindMember(string name, bool isStatic)
        {
            Dictionary<string, object> cache = isStatic ? m_StaticMembers : m_InstanceMembers;
            object m;
            if (cache.TryGetValue(name, out m))
            {
                return m;
            }
            BindingFlags flags = isStatic ? StaticFlags : InstanceFlags;
            MethodBase[] methods = Array.FindAll(m_Type.GetMethods(flags), x => x.Name == name && !x.IsGenericMethodDefinition);
            MethodBase[] extensions = isStatic ? new MethodBase[0] : FindExtensionMethods(m_Type, name);
            if (methods.Length > 0 && isStatic)
            {
                m = (LuaDLL.lua_CSFunction)(L => Invoke(L, Translator(L), methods, 1, null, name));
            }
            else if (methods.Length > 0 || extensions.Length > 0)
            {
                // Instance methods first, then extension methods (self becomes their first argument).
                m = (LuaDLL.lua_CSFunction)(L =>
                {
                    ObjectTranslator tr = Translator(L);
                    object self = tr.FastGetCSObj(L, 1);
                    if (self == null)
                    {
                        return LuaAPI.luaL_error(L, "invalid self for " + m_Type.FullName + "." + name + " (call it with ':')");
                    }
                    int n = methods.Length > 0 ? Invoke(L, tr, methods, 2, self, name, extensions.Length == 0) : -1;
                    return n >= 0 ? n : Invoke(L, tr, extensions, 1, null, name, true);
                });
            }
            else
            {
                m = m_Type.GetField(name, flags);
                if (m == null)
                {
                    foreach (PropertyInfo p in m_Type.GetProperties(flags))
                    {
                        if (p.Name == name && p.GetIndexParameters().Length == 0)
                        {
                            m = p;
                            break;
                        }
                    }
                }
                if (m == null)
                {
                    EventInfo ev = m_Type.GetEvent(name, flags);
                    if (ev != null)
                    {
                        // obj:Event("+", fn) / obj:Event("-", fn), as XLua exposes events.
                        m = (LuaDLL.lua_CSFunction)(L =>
                        {
                            ObjectTranslator tr = Translator(L);
                            int first = isStatic ? 1 : 2;
                            object self = isStatic ? null : tr.FastGetCSObj(L, 1);
                            Delegate d = tr.GetObject(L, first + 1, ev.EventHandlerType) as Delegate;
                            if (d == null)
                            {
                                return LuaAPI.luaL_error(L, "#" + (first + 1) + " needs a " + ev.EventHandlerType.Name);
                            }
                            string op = LuaAPI.lua_tostring(L, first);
                            if (op == "+")
                            {
                                ev.AddEventHandler(self, d);
                            }
                            else if (op == "-")
                            {
                                ev.RemoveEventHandler(self, d);
                            }
                            else
                            {
                                return LuaAPI.luaL_error(L, "invalid operation for event " + name + ", use \"+\" or \"-\"");
                            }
                            return 0;
                        });
                    }
                }
                if (m == null && isStatic)
                {
                    m = m_Type.GetNestedType(name, BindingFlags.Public);
                }
            }
            cache[name] = m;
            return m;
        }

        // --- metamethods ---

        int DoIndex(IntPtr L)
        {
            ObjectTranslator tr = Translator(L);
            object obj = tr.FastGetCSObj(L, 1);
            if (obj == null)
            {
                return 0;
            }
            if (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
            {
                object m = FindMember(LuaAPI.lua_tostring(L, 2), false);
                if (m != null)
                {
                    return PushMember(L, tr, m, obj);
                }
            }
            object value;
            if (TryGetItem(L, tr, obj, out value))
            {
                LuaAPI.lua_pushinteger(L, 2);
                tr.PushAny(L, value);
                return 2;
            }
            return 0;
        }

        static int PushMember(IntPtr L, ObjectTranslator tr, object m, object obj)
        {
            LuaDLL.lua_CSFunction f = m as LuaDLL.lua_CSFunction;
            if (f != null)
            {
                LuaAPI.lua_pushinteger(L, 1);
                tr.PushFunction(L, f);
                return 2;
            }
            FieldInfo fi = m as FieldInfo;
            if (fi != null)
            {
                LuaAPI.lua_pushinteger(L, fi.IsLiteral || fi.IsInitOnly && fi.IsStatic ? 1 : 2);
                tr.PushAny(L, fi.GetValue(obj));
                return 2;
            }
            PropertyInfo pi = m as PropertyInfo;
            if (pi != null)
            {
                if (pi.GetGetMethod() == null)
                {
                    return 0;
                }
                object v;
                try
                {
                    v = pi.GetValue(obj, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                LuaAPI.lua_pushinteger(L, 2);
                tr.PushAny(L, v);
                return 2;
            }
            Type nested = m as Type;
            if (nested != null)
            {
                LuaAPI.lua_pushinteger(L, 1);
                tr.PushClassTable(L, nested);
                return 2;
            }
            return 0;
        }

        bool TryGetItem(IntPtr L, ObjectTranslator tr, object obj, out object value)
        {
            value = null;
            Array arr = obj as Array;
            IList list = obj as IList;
            if ((arr != null || list != null) && LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
            {
                int i = LuaAPI.xlua_tointeger(L, 2);
                int count = arr != null ? arr.Length : list.Count;
                if (i < 0 || i >= count)
                {
                    return false;
                }
                value = arr != null ? arr.GetValue(i) : list[i];
                return true;
            }
            IDictionary dict = obj as IDictionary;
            if (dict != null)
            {
                Type kt = m_Type.IsGenericType ? m_Type.GetGenericArguments()[0] : typeof(object);
                object key;
                int score;
                if (tr.TryGetValue(L, 2, kt, out key, out score) && key != null && dict.Contains(key))
                {
                    value = dict[key];
                    return true;
                }
            }
            return false;
        }

        int DoNewIndex(IntPtr L)
        {
            ObjectTranslator tr = Translator(L);
            object obj = tr.FastGetCSObj(L, 1);
            if (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
            {
                string name = LuaAPI.lua_tostring(L, 2);
                object m = FindMember(name, false);
                if (m is FieldInfo || m is PropertyInfo)
                {
                    return SetMember(L, tr, m, obj, 3, name);
                }
                return LuaAPI.luaL_error(L, "no such field or property " + name + " in " + m_Type.FullName);
            }
            Array arr = obj as Array;
            IList list = obj as IList;
            IDictionary dict = obj as IDictionary;
            Type[] args = m_Type.IsGenericType ? m_Type.GetGenericArguments() : null;
            if (arr != null || list != null)
            {
                Type et = arr != null ? m_Type.GetElementType() : args != null ? args[0] : typeof(object);
                object v;
                int score;
                if (!tr.TryGetValue(L, 3, et, out v, out score))
                {
                    return LuaAPI.luaL_error(L, "invalid element for " + m_Type.FullName);
                }
                int i = LuaAPI.xlua_tointeger(L, 2);
                if (arr != null)
                {
                    arr.SetValue(v, i);
                }
                else
                {
                    list[i] = v;
                }
                return 0;
            }
            if (dict != null)
            {
                object k, v;
                int score;
                if (tr.TryGetValue(L, 2, args != null ? args[0] : typeof(object), out k, out score)
                    && tr.TryGetValue(L, 3, args != null ? args[1] : typeof(object), out v, out score))
                {
                    dict[k] = v;
                    return 0;
                }
            }
            return LuaAPI.luaL_error(L, "cannot set this key on " + m_Type.FullName);
        }

        static int SetMember(IntPtr L, ObjectTranslator tr, object m, object obj, int valueIdx, string name)
        {
            FieldInfo fi = m as FieldInfo;
            PropertyInfo pi = m as PropertyInfo;
            Type t = fi != null ? fi.FieldType : pi.PropertyType;
            object v;
            int score;
            if (!tr.TryGetValue(L, valueIdx, t, out v, out score))
            {
                return LuaAPI.luaL_error(L, "invalid value for " + name + ", expects " + t.FullName);
            }
            try
            {
                if (fi != null)
                {
                    fi.SetValue(obj, v);
                }
                else
                {
                    pi.SetValue(obj, v, null);
                }
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return 0;
        }

        int DoStaticIndex(IntPtr L)
        {
            if (LuaAPI.lua_type(L, 1) != LuaTypes.LUA_TSTRING)
            {
                return 0;
            }
            object m = FindMember(LuaAPI.lua_tostring(L, 1), true);
            return m == null ? 0 : PushMember(L, Translator(L), m, null);
        }

        int DoStaticNewIndex(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            object m = name == null ? null : FindMember(name, true);
            if (m is FieldInfo || m is PropertyInfo)
            {
                return SetMember(L, Translator(L), m, null, 2, name);
            }
            return LuaAPI.luaL_error(L, "no such static field or property " + name + " in " + m_Type.FullName);
        }

        int DoConstruct(IntPtr L)
        {
            ObjectTranslator tr = Translator(L);
            if (m_Type.IsValueType && LuaAPI.lua_gettop(L) == 1)
            {
                tr.PushAny(L, Activator.CreateInstance(m_Type));
                return 1;
            }
            ConstructorInfo[] ctors = m_Type.GetConstructors();
            if (ctors.Length == 0)
            {
                return LuaAPI.luaL_error(L, m_Type.FullName + " does not have a constructor!");
            }
            return Invoke(L, tr, ctors, 2, null, m_Type.FullName);
        }

        int DoCallDelegate(IntPtr L)
        {
            ObjectTranslator tr = Translator(L);
            Delegate d = tr.FastGetCSObj(L, 1) as Delegate;
            if (d == null)
            {
                return LuaAPI.luaL_error(L, "not a delegate");
            }
            return Invoke(L, tr, new MethodBase[] { d.GetType().GetMethod("Invoke") }, 2, d, m_Type.Name);
        }

        int DoEqual(IntPtr L)
        {
            ObjectTranslator tr = Translator(L);
            object a = tr.FastGetCSObj(L, 1);
            object b = tr.FastGetCSObj(L, 2);
            LuaAPI.lua_pushboolean(L, a != null && a.Equals(b));
            return 1;
        }

        int DoLength(IntPtr L)
        {
            object obj = Translator(L).FastGetCSObj(L, 1);
            ICollection c = obj as ICollection;
            LuaAPI.lua_pushinteger(L, c == null ? 0 : c.Count);
            return 1;
        }

        static int ObjectToString(IntPtr L)
        {
            object obj = Translator(L).FastGetCSObj(L, 1);
            LuaAPI.lua_pushstring(L, obj == null ? "null" : obj.ToString());
            return 1;
        }

        static int DelegateOp(IntPtr L, bool combine)
        {
            ObjectTranslator tr = Translator(L);
            Delegate a = tr.FastGetCSObj(L, 1) as Delegate;
            Delegate b = tr.FastGetCSObj(L, 2) as Delegate;
            Type t = a != null ? a.GetType() : b != null ? b.GetType() : null;
            if (t == null)
            {
                return LuaAPI.luaL_error(L, "no delegate to combine");
            }
            a = a ?? tr.GetObject(L, 1, t) as Delegate;
            b = b ?? tr.GetObject(L, 2, t) as Delegate;
            tr.PushAny(L, combine ? Delegate.Combine(a, b) : Delegate.Remove(a, b));
            return 1;
        }

        // --- calls with overload choice ---

        /// <summary>Calls the best-fitting overload; with no fit raises an error, or returns -1 when raise is false.</summary>
        internal static int Invoke(IntPtr L, ObjectTranslator tr, MethodBase[] methods, int argStart, object target, string name, bool raise = true)
        {
            int nargs = Math.Max(0, LuaAPI.lua_gettop(L) - argStart + 1);
            MethodBase best = null;
            object[] bestArgs = null;
            int bestScore = -1;
            foreach (MethodBase m in methods)
            {
                object[] args;
                int score;
                if (TryBind(tr, L, m.GetParameters(), argStart, nargs, out args, out score) && score > bestScore)
                {
                    best = m;
                    bestArgs = args;
                    bestScore = score;
                }
            }
            if (best == null)
            {
                return raise ? LuaAPI.luaL_error(L, "invalid arguments to " + name) : -1;
            }
            object result;
            try
            {
                result = best is ConstructorInfo ? ((ConstructorInfo)best).Invoke(bestArgs) : best.Invoke(target, bestArgs);
            }
            catch (TargetInvocationException e)
            {
                // A failing reflected call rethrows the inner C# exception out of this
                // lua_CSFunction. XLua instead catches exceptions from reflected calls and raises
                // them as a Lua error.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            int n = 0;
            MethodInfo mi = best as MethodInfo;
            if (mi == null || mi.ReturnType != typeof(void))
            {
                tr.PushAny(L, result);
                n++;
            }
            ParameterInfo[] ps = best.GetParameters();
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].ParameterType.IsByRef)
                {
                    LuaAPI.lua_checkstack(L, 1);
                    tr.PushAny(L, bestArgs[i]);
                    n++;
                }
            }
            return n;
        }

        static bool TryBind(ObjectTranslator tr, IntPtr L, ParameterInfo[] ps, int argStart, int nargs, out object[] args, out int score)
        {
            args = new object[ps.Length];
            score = 0;
            int ai = argStart;
            int end = argStart + nargs;
            for (int i = 0; i < ps.Length; i++)
            {
                ParameterInfo p = ps[i];
                Type pt = p.ParameterType;
                if (pt.IsByRef)
                {
                    pt = pt.GetElementType();
                    if (p.IsOut && !p.IsIn)
                    {
                        args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                        continue;
                    }
                }
                object v;
                int s;
                if (i == ps.Length - 1 && pt.IsArray && p.IsDefined(typeof(ParamArrayAttribute), false))
                {
                    if (end - ai == 1 && LuaAPI.lua_type(L, ai) != LuaTypes.LUA_TNIL && tr.TryGetValue(L, ai, pt, out v, out s))
                    {
                        args[i] = v;
                        score += s;
                        ai++;
                        continue;
                    }
                    Type et = pt.GetElementType();
                    Array rest = Array.CreateInstance(et, Math.Max(0, end - ai));
                    for (int k = 0; ai < end; k++, ai++)
                    {
                        if (!tr.TryGetValue(L, ai, et, out v, out s))
                        {
                            return false;
                        }
                        rest.SetValue(v, k);
                        score += s;
                    }
                    args[i] = rest;
                    continue;
                }
                if (ai >= end)
                {
                    if (!p.IsOptional)
                    {
                        return false;
                    }
                    args[i] = p.HasDefaultValue ? p.DefaultValue : Type.Missing;
                    continue;
                }
                if (!tr.TryGetValue(L, ai, pt, out v, out s))
                {
                    return false;
                }
                args[i] = v;
                score += s;
                ai++;
            }
            return ai == end;
        }
    }
}
