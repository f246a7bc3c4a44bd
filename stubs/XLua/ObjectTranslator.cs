// Stand-in for XLua's ObjectTranslator and ObjectTranslatorPool (replacement for the XLua runtime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();
        readonly Dictionary<IntPtr, ObjectTranslator> m_Translators = new Dictionary<IntPtr, ObjectTranslator>();
        IntPtr m_LastL;
        ObjectTranslator m_Last;

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            m_Translators[L] = translator;
        }

        internal void Remove(IntPtr L)
        {
            ObjectTranslator t;
            if (!m_Translators.TryGetValue(L, out t))
            {
                return;
            }
            List<IntPtr> keys = new List<IntPtr>();
            foreach (KeyValuePair<IntPtr, ObjectTranslator> kv in m_Translators)
            {
                if (kv.Value == t)
                {
                    keys.Add(kv.Key);
                }
            }
            foreach (IntPtr k in keys)
            {
                m_Translators.Remove(k);
            }
            m_LastL = IntPtr.Zero;
            m_Last = null;
        }

        /// <summary>The translator of the env that L (main state or coroutine) belongs to.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            if (L == m_LastL && m_Last != null)
            {
                return m_Last;
            }
            ObjectTranslator t;
            if (!m_Translators.TryGetValue(L, out t))
            {
                LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LuaAPI.LUA_RIDX_MAINTHREAD);
                IntPtr main = LuaAPI.lua_tothread(L, -1);
                LuaAPI.lua_pop(L, 1);
                if (!m_Translators.TryGetValue(main, out t))
                {
                    return null;
                }
                m_Translators[L] = t;
            }
            m_LastL = L;
            m_Last = t;
            return t;
        }
    }

    public partial class ObjectTranslator
    {
        const int UdMagic = 0x584C5541;
        static readonly ConditionalWeakTable<Delegate, DelegateBridgeBase> s_BuiltDelegates = new ConditionalWeakTable<Delegate, DelegateBridgeBase>();

        readonly LuaEnv m_Env;
        readonly List<object> m_Objects = new List<object>();
        readonly Stack<int> m_FreeSlots = new Stack<int>();
        readonly Dictionary<object, int> m_RefMap = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, int> m_EnumMap = new Dictionary<object, int>();
        readonly Dictionary<Type, Action<IntPtr>> m_WrapLoaders = new Dictionary<Type, Action<IntPtr>>();
        readonly HashSet<Type> m_Registered = new HashSet<Type>();
        readonly Dictionary<Type, int> m_MetaRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> m_ClassRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Func<int, LuaEnv, LuaBase>> m_BridgeCreators = new Dictionary<Type, Func<int, LuaEnv, LuaBase>>();
        readonly Dictionary<int, WeakReference<DelegateBridgeBase>> m_Bridges = new Dictionary<int, WeakReference<DelegateBridgeBase>>();
        readonly Dictionary<int, int> m_FunctionRefs = new Dictionary<int, int>();
        Func<int, LuaEnv, DelegateBridgeBase> m_DelegateBridgeCreator = (r, env) => new DelegateBridgeBase(r, env);
        int m_CacheRef, m_FnMapRef, m_ClsTypeRef;
        readonly LuaDLL.lua_CSFunction m_Gc;

        internal ObjectTranslator(LuaEnv env, IntPtr L)
        {
            m_Env = env;
            m_Gc = CollectUserdata;
        }

        // --- joining the generated code (called by the registration file) ---

        /// <summary>The wrap's __Register runs the first time the type reaches Lua.</summary>
        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            m_WrapLoaders[type] = loader;
        }

        /// <summary>Lua tables handed to C# as this interface go through the bridge's __Create.</summary>
        public void AddInterfaceBridgeCreator(Type type, Func<int, LuaEnv, LuaBase> creator)
        {
            m_BridgeCreators[type] = creator;
        }

        /// <summary>Lua functions handed to C# become delegates through bridges made here.</summary>
        public void SetDelegateBridgeCreator(Func<int, LuaEnv, DelegateBridgeBase> creator)
        {
            m_DelegateBridgeCreator = creator;
        }

        internal LuaEnv Env
        {
            get { return m_Env; }
        }

        internal void Init(IntPtr L)
        {
            LuaAPI.lua_createtable(L, 0, 0);
            LuaAPI.lua_createtable(L, 0, 1);
            LuaAPI.lua_pushstring(L, "v");
            LuaAPI.lua_setfield(L, -2, "__mode");
            LuaAPI.lua_setmetatable(L, -2);
            m_CacheRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            LuaAPI.lua_createtable(L, 0, 0);
            m_FnMapRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            LuaAPI.lua_createtable(L, 0, 0);
            m_ClsTypeRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        // --- functions ---

        internal void PushRawFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            LuaAPI.lua_pushinteger(L, FunctionDispatcher.GetId(f));
            LuaAPI.lua_pushcclosure(L, FunctionDispatcher.EntryPointer, 1);
        }

        /// <summary>Pushes a C# function as a Lua function (raising its luaL_error as a Lua error).</summary>
        internal void PushFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            if (f == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            int id = FunctionDispatcher.GetId(f);
            int r;
            if (m_FunctionRefs.TryGetValue(id, out r))
            {
                LuaAPI.lua_getref(L, r);
                return;
            }
            LuaAPI.lua_getref(L, m_Env.WrapRef);
            PushRawFunction(L, f);
            LuaAPI.lua_pcall(L, 1, 1, 0);
            LuaAPI.lua_pushvalue(L, -1);
            m_FunctionRefs[id] = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        internal object[] PopResults(IntPtr L, int errFunc)
        {
            int top = LuaAPI.lua_gettop(L);
            int n = top - errFunc;
            if (n <= 0)
            {
                return null;
            }
            object[] results = new object[n];
            for (int i = 0; i < n; i++)
            {
                results[i] = GetObject(L, errFunc + 1 + i, typeof(object));
            }
            return results;
        }

        // --- C# objects as userdata ---

        int AddObject(object o)
        {
            if (m_FreeSlots.Count > 0)
            {
                int slot = m_FreeSlots.Pop();
                m_Objects[slot] = o;
                return slot;
            }
            m_Objects.Add(o);
            return m_Objects.Count - 1;
        }

        unsafe int ToSlot(IntPtr L, int idx)
        {
            if (LuaAPI.lua_type(L, idx) != LuaTypes.LUA_TUSERDATA || (int)LuaAPI.lua_rawlen(L, idx) != 8)
            {
                return -1;
            }
            int* p = (int*)LuaAPI.lua_touserdata(L, idx);
            return p[1] == UdMagic ? p[0] : -1;
        }

        unsafe void PushUserdata(IntPtr L, object o, int slot, bool cache)
        {
            int* p = (int*)LuaAPI.lua_newuserdatauv(L, (UIntPtr)8, 0);
            p[0] = slot;
            p[1] = UdMagic;
            PushTypeMetatable(L, o.GetType());
            LuaAPI.lua_setmetatable(L, -2);
            if (cache)
            {
                LuaAPI.lua_getref(L, m_CacheRef);
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_rawseti(L, -2, slot);
                LuaAPI.lua_pop(L, 1);
            }
        }

        void PushCached(IntPtr L, object o, Dictionary<object, int> map)
        {
            int slot;
            if (map.TryGetValue(o, out slot))
            {
                LuaAPI.lua_getref(L, m_CacheRef);
                LuaAPI.lua_rawgeti(L, -1, slot);
                LuaAPI.lua_remove(L, -2);
                if (LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TUSERDATA)
                {
                    return;
                }
                LuaAPI.lua_pop(L, 1);
            }
            else
            {
                slot = AddObject(o);
                map[o] = slot;
            }
            PushUserdata(L, o, slot, true);
        }

        int CollectUserdata(IntPtr L)
        {
            int slot = ToSlot(L, 1);
            if (slot < 0 || slot >= m_Objects.Count)
            {
                return 0;
            }
            LuaAPI.lua_getref(L, m_CacheRef);
            LuaAPI.lua_rawgeti(L, -1, slot);
            bool reused = LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TNIL;
            LuaAPI.lua_pop(L, 2);
            if (reused)
            {
                return 0;
            }
            object o = m_Objects[slot];
            int mapped;
            if (o != null)
            {
                Dictionary<object, int> map = o is Enum ? m_EnumMap : m_RefMap;
                if (map.TryGetValue(o, out mapped) && mapped == slot)
                {
                    map.Remove(o);
                }
            }
            m_Objects[slot] = null;
            m_FreeSlots.Push(slot);
            return 0;
        }

        public object FastGetCSObj(IntPtr L, int idx)
        {
            int slot = ToSlot(L, idx);
            return slot < 0 || slot >= m_Objects.Count ? null : m_Objects[slot];
        }

        internal void ReplaceObject(IntPtr L, int idx, object o)
        {
            int slot = ToSlot(L, idx);
            if (slot >= 0)
            {
                m_Objects[slot] = o;
            }
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        /// <summary>Pushes o in the Lua form its runtime type calls for.</summary>
        public void PushAny(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            if (o is Enum)
            {
                PushCached(L, o, m_EnumMap);
                return;
            }
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Boolean: LuaAPI.lua_pushboolean(L, (bool)o); return;
                case TypeCode.Char: LuaAPI.lua_pushinteger(L, (char)o); return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64: LuaAPI.lua_pushinteger(L, Convert.ToInt64(o)); return;
                case TypeCode.UInt64: LuaAPI.lua_pushinteger(L, unchecked((long)(ulong)o)); return;
                case TypeCode.Single:
                case TypeCode.Double:
                // Decimal becomes a Lua number (a double) here, dropping any precision a double
                // cannot hold. XLua pushes decimal as a userdata that keeps the full value.
                case TypeCode.Decimal: LuaAPI.lua_pushnumber(L, Convert.ToDouble(o)); return;
                case TypeCode.String: LuaAPI.lua_pushstring(L, (string)o); return;
            }
            byte[] bytes = o as byte[];
            if (bytes != null)
            {
                LuaAPI.lua_pushstring(L, bytes);
                return;
            }
            LuaBase lb = o as LuaBase;
            if (lb != null)
            {
                lb.push(L);
                return;
            }
            Delegate d = o as Delegate;
            if (d != null)
            {
                DelegateBridgeBase bridge = d.Target as DelegateBridgeBase;
                if (bridge != null || s_BuiltDelegates.TryGetValue(d, out bridge))
                {
                    if (bridge.Env == m_Env)
                    {
                        bridge.push(L);
                        return;
                    }
                }
            }
            if (o is IntPtr)
            {
                LuaAPI.lua_pushlightuserdata(L, (IntPtr)o);
                return;
            }
            if (o.GetType().IsValueType)
            {
                PushUserdata(L, o, AddObject(o), false);
                return;
            }
            PushCached(L, o, m_RefMap);
        }

        // --- Lua values to C# ---

        public object GetObject(IntPtr L, int idx, Type type)
        {
            object v;
            int score;
            TryGetValue(L, idx, type, out v, out score);
            return v;
        }

        public void Get<T>(IntPtr L, int idx, out T v)
        {
            object o;
            int score;
            v = TryGetValue(L, idx, typeof(T), out o, out score) && o != null ? (T)o : default(T);
        }

        public bool Assignable<T>(IntPtr L, int idx)
        {
            object o;
            int score;
            return TryGetValue(L, idx, typeof(T), out o, out score);
        }

        public T GetDelegate<T>(IntPtr L, int idx) where T : class
        {
            return GetDelegate(L, idx, typeof(T)) as T;
        }

        Delegate GetDelegate(IntPtr L, int idx, Type type)
        {
            LuaTypes lt = LuaAPI.lua_type(L, idx);
            if (lt == LuaTypes.LUA_TUSERDATA)
            {
                return FastGetCSObj(L, idx) as Delegate;
            }
            if (lt != LuaTypes.LUA_TFUNCTION)
            {
                return null;
            }
            DelegateBridgeBase bridge = GetBridge(L, idx);
            Delegate d;
            if (bridge.DelegateCache.TryGetValue(type, out d))
            {
                return d;
            }
            d = bridge.GetDelegateByType(type);
            if (d == null || d.GetType() != type)
            {
                // Any delegate type gets a delegate here, compiled from an expression tree when
                // the generated bridge has none. Where XLua has neither a generated nor an emitted
                // bridge for the type, it throws InvalidCastException asking for the type to be
                // added to CSharpCallLua.
                d = BuildDelegate(bridge, type);
            }
            bridge.DelegateCache[type] = d;
            return d;
        }

        DelegateBridgeBase GetBridge(IntPtr L, int idx)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.lua_getref(L, m_FnMapRef);
            LuaAPI.lua_pushvalue(L, idx);
            LuaAPI.lua_rawget(L, -2);
            DelegateBridgeBase bridge = null;
            WeakReference<DelegateBridgeBase> weak;
            if (LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TNUMBER
                && m_Bridges.TryGetValue((int)LuaAPI.lua_tointegerx(L, -1, IntPtr.Zero), out weak))
            {
                weak.TryGetTarget(out bridge);
            }
            LuaAPI.lua_pop(L, 1);
            if (bridge == null)
            {
                m_Env.ReleasePending();
                LuaAPI.lua_pushvalue(L, idx);
                int r = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                LuaAPI.lua_pushvalue(L, idx);
                LuaAPI.lua_pushinteger(L, r);
                LuaAPI.lua_rawset(L, -3);
                bridge = m_DelegateBridgeCreator(r, m_Env);
                m_Bridges[r] = new WeakReference<DelegateBridgeBase>(bridge);
            }
            LuaAPI.lua_pop(L, 1);
            return bridge;
        }

        internal void ReleaseBridge(IntPtr L, int r)
        {
            m_Bridges.Remove(r);
            LuaAPI.lua_getref(L, m_FnMapRef);
            LuaAPI.lua_getref(L, r);
            LuaAPI.lua_pushvalue(L, -1);
            LuaAPI.lua_rawget(L, -3);
            bool mine = LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_tointegerx(L, -1, IntPtr.Zero) == r;
            LuaAPI.lua_pop(L, 1);
            if (mine)
            {
                LuaAPI.lua_pushnil(L);
                LuaAPI.lua_rawset(L, -3);
                LuaAPI.lua_pop(L, 1);
            }
            else
            {
                LuaAPI.lua_pop(L, 2);
            }
        }

        /// <summary>A delegate of any type that calls the bridge's Lua function (for types the generated bridge does not map).</summary>
        static Delegate BuildDelegate(DelegateBridgeBase bridge, Type type)
        {
            MethodInfo invoke = type.GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            ParameterExpression[] args = new ParameterExpression[ps.Length];
            Expression[] boxed = new Expression[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = Expression.Parameter(ps[i].ParameterType, ps[i].Name);
                Type pt = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
                boxed[i] = Expression.Convert(Expression.Convert(args[i], pt), typeof(object));
            }
            Expression call = Expression.Call(Expression.Constant(bridge), typeof(DelegateBridgeBase).GetMethod("InvokeLua"),
                Expression.NewArrayInit(typeof(object), boxed), Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? (Expression)call : Expression.Convert(call, invoke.ReturnType);
            Delegate d = Expression.Lambda(type, body, args).Compile();
            s_BuiltDelegates.AddOrUpdate(d, bridge);
            return d;
        }

        /// <summary>Converts the Lua value at idx to type; score ranks the fit for overload choice (3 exact .. 1 loose).</summary>
        internal bool TryGetValue(IntPtr L, int idx, Type type, out object value, out int score)
        {
            value = null;
            score = 0;
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            LuaTypes lt = LuaAPI.lua_type(L, idx);
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
                {
                    score = 2;
                    return true;
                }
                type = underlying;
            }
            switch (lt)
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    score = 2;
                    return !type.IsValueType;
                case LuaTypes.LUA_TBOOLEAN:
                    if (type == typeof(bool) || type == typeof(object))
                    {
                        value = LuaAPI.lua_toboolean(L, idx);
                        score = type == typeof(bool) ? 3 : 2;
                        return true;
                    }
                    return false;
                case LuaTypes.LUA_TNUMBER:
                    return NumberTo(L, idx, type, out value, out score);
                case LuaTypes.LUA_TSTRING:
                    if (type == typeof(string) || type == typeof(object))
                    {
                        value = LuaAPI.lua_tostring(L, idx);
                        score = type == typeof(string) ? 3 : 2;
                        return true;
                    }
                    if (type == typeof(byte[]))
                    {
                        value = LuaAPI.lua_tobytes(L, idx);
                        score = 2;
                        return true;
                    }
                    if (type.IsEnum)
                    {
                        try
                        {
                            value = Enum.Parse(type, LuaAPI.lua_tostring(L, idx));
                            score = 1;
                            return true;
                        }
                        catch (ArgumentException)
                        {
                            return false;
                        }
                    }
                    if (type == typeof(char))
                    {
                        string s = LuaAPI.lua_tostring(L, idx);
                        value = s.Length > 0 ? s[0] : '\0';
                        score = 1;
                        return s.Length == 1;
                    }
                    return false;
                case LuaTypes.LUA_TTABLE:
                    return TableTo(L, idx, type, out value, out score);
                case LuaTypes.LUA_TFUNCTION:
                    if (type == typeof(LuaFunction) || type == typeof(object))
                    {
                        LuaAPI.lua_pushvalue(L, idx);
                        value = new LuaFunction(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), m_Env);
                        score = type == typeof(object) ? 1 : 3;
                        return true;
                    }
                    if (typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate) && type != typeof(MulticastDelegate))
                    {
                        value = GetDelegate(L, idx, type);
                        score = 2;
                        return value != null;
                    }
                    return false;
                case LuaTypes.LUA_TUSERDATA:
                    {
                        int slot = ToSlot(L, idx);
                        object o = slot < 0 ? null : m_Objects[slot];
                        if (o == null)
                        {
                            return false;
                        }
                        if (type.IsInstanceOfType(o))
                        {
                            value = o;
                            score = o.GetType() == type ? 3 : 2;
                            return true;
                        }
                        if (o is Enum && (type.IsPrimitive || type.IsEnum))
                        {
                            value = type.IsEnum ? Enum.ToObject(type, o) : Convert.ChangeType(o, type);
                            score = 1;
                            return true;
                        }
                        return false;
                    }
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    if (type == typeof(IntPtr) || type == typeof(object))
                    {
                        value = LuaAPI.lua_touserdata(L, idx);
                        score = 2;
                        return true;
                    }
                    return false;
            }
            return false;
        }

        static bool NumberTo(IntPtr L, int idx, Type type, out object value, out int score)
        {
            value = null;
            score = 0;
            bool isInt = LuaAPI.lua_isinteger(L, idx) != 0;
            long l = isInt ? LuaAPI.lua_tointegerx(L, idx, IntPtr.Zero) : 0;
            double d = isInt ? l : LuaAPI.lua_tonumberx(L, idx, IntPtr.Zero);
            if (!isInt)
            {
                l = (long)d;
            }
            if (type == typeof(object))
            {
                value = isInt ? (l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l) : d;
                score = 2;
                return true;
            }
            if (type.IsEnum)
            {
                value = Enum.ToObject(type, l);
                score = 2;
                return true;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte: value = unchecked((sbyte)l); break;
                case TypeCode.Byte: value = unchecked((byte)l); break;
                case TypeCode.Int16: value = unchecked((short)l); break;
                case TypeCode.UInt16: value = unchecked((ushort)l); break;
                case TypeCode.Int32: value = unchecked((int)l); break;
                case TypeCode.UInt32: value = unchecked((uint)l); break;
                case TypeCode.Int64: value = l; break;
                case TypeCode.UInt64: value = unchecked((ulong)l); break;
                case TypeCode.Char: value = unchecked((char)l); score = 1; return true;
                case TypeCode.Single: value = (float)d; score = isInt ? 2 : 3; return true;
                case TypeCode.Double: value = d; score = isInt ? 2 : 3; return true;
                case TypeCode.Decimal: value = (decimal)d; score = 1; return true;
                case TypeCode.String: value = isInt ? l.ToString() : d.ToString(System.Globalization.CultureInfo.InvariantCulture); score = 1; return true;
                default: return false;
            }
            score = isInt ? 3 : 1;
            return true;
        }

        bool TableTo(IntPtr L, int idx, Type type, out object value, out int score)
        {
            value = null;
            score = 2;
            idx = LuaAPI.lua_absindex(L, idx);
            if (type == typeof(LuaTable) || type == typeof(object))
            {
                LuaAPI.lua_pushvalue(L, idx);
                value = new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), m_Env);
                score = type == typeof(object) ? 1 : 3;
                return true;
            }
            if (type == typeof(Type))
            {
                LuaAPI.lua_getref(L, m_ClsTypeRef);
                LuaAPI.lua_pushvalue(L, idx);
                LuaAPI.lua_rawget(L, -2);
                value = FastGetCSObj(L, -1) as Type;
                LuaAPI.lua_pop(L, 2);
                return value != null;
            }
            Func<int, LuaEnv, LuaBase> creator;
            if (type.IsInterface && m_BridgeCreators.TryGetValue(type, out creator))
            {
                LuaAPI.lua_pushvalue(L, idx);
                value = creator(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), m_Env);
                return true;
            }
            int n = (int)LuaAPI.lua_rawlen(L, idx);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array arr = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++)
                {
                    object e;
                    if (!ElementAt(L, idx, i + 1, et, out e))
                    {
                        return false;
                    }
                    arr.SetValue(e, i);
                }
                value = arr;
                return true;
            }
            if (type.IsGenericType && !type.IsInterface && typeof(IList).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < n; i++)
                {
                    object e;
                    if (!ElementAt(L, idx, i + 1, et, out e))
                    {
                        return false;
                    }
                    list.Add(e);
                }
                value = list;
                return true;
            }
            if (type.IsGenericType && !type.IsInterface && typeof(IDictionary).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Type[] kv = type.GetGenericArguments();
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                LuaAPI.lua_pushnil(L);
                while (LuaAPI.lua_next(L, idx) != 0)
                {
                    object k, v;
                    int s;
                    if (!TryGetValue(L, -2, kv[0], out k, out s) || !TryGetValue(L, -1, kv[1], out v, out s))
                    {
                        LuaAPI.lua_pop(L, 2);
                        return false;
                    }
                    dict[k] = v;
                    LuaAPI.lua_pop(L, 1);
                }
                value = dict;
                return true;
            }
            if ((type.IsValueType && !type.IsPrimitive && !type.IsEnum)
                || (type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null))
            {
                // A struct or class from a table with fields of the same names (e.g. {x=1, y=2, z=3}).
                object boxed = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    LuaAPI.lua_getfield(L, idx, f.Name);
                    object fv;
                    int s;
                    if (LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TNIL && TryGetValue(L, -1, f.FieldType, out fv, out s))
                    {
                        f.SetValue(boxed, fv);
                    }
                    LuaAPI.lua_pop(L, 1);
                }
                value = boxed;
                score = 1;
                return true;
            }
            return false;
        }

        bool ElementAt(IntPtr L, int table, int i, Type et, out object e)
        {
            int s;
            LuaAPI.lua_rawgeti(L, table, i);
            bool ok = TryGetValue(L, -1, et, out e, out s);
            LuaAPI.lua_pop(L, 1);
            return ok;
        }

        // --- type metatables and class tables ---

        void EnsureWrap(IntPtr L, Type type)
        {
            Action<IntPtr> loader;
            if (!m_Registered.Contains(type) && m_WrapLoaders.TryGetValue(type, out loader))
            {
                m_Registered.Add(type);
                int top = LuaAPI.lua_gettop(L);
                loader(L);
                LuaAPI.lua_settop(L, top);
            }
        }

        internal void PushTypeMetatable(IntPtr L, Type type)
        {
            int r;
            if (!m_MetaRefs.TryGetValue(type, out r))
            {
                EnsureWrap(L, type);
                if (!m_MetaRefs.TryGetValue(type, out r))
                {
                    Utils.BeginObjectRegister(type, L, this, 0, 0, 0, 0);
                    Utils.EndObjectRegister(type, L, this, null, null, null, null, null);
                    r = m_MetaRefs[type];
                }
            }
            LuaAPI.lua_getref(L, r);
        }

        internal void PushClassTable(IntPtr L, Type type)
        {
            int r;
            if (!m_ClassRefs.TryGetValue(type, out r))
            {
                EnsureWrap(L, type);
                if (!m_ClassRefs.TryGetValue(type, out r))
                {
                    Utils.BeginClassRegister(type, L, null, 0, 0, 0);
                    Utils.EndClassRegister(type, L, this);
                    r = m_ClassRefs[type];
                }
            }
            LuaAPI.lua_getref(L, r);
        }

        void SetField(IntPtr L, int table, string name, LuaDLL.lua_CSFunction f)
        {
            PushFunction(L, f);
            LuaAPI.lua_setfield(L, table, name);
        }

        /// <summary>Stack: meta, methods, getters, setters (as Utils.BeginObjectRegister leaves them); pops them.</summary>
        internal void FinishObjectMeta(IntPtr L, Type type)
        {
            int meta = LuaAPI.lua_gettop(L) - 3;
            TypeBinder binder = TypeBinder.Get(type);
            LuaAPI.lua_getref(L, m_Env.MakeIndexRef);
            LuaAPI.lua_pushvalue(L, meta + 1);
            LuaAPI.lua_pushvalue(L, meta + 2);
            PushFunction(L, binder.Index);
            LuaAPI.lua_pcall(L, 3, 1, 0);
            LuaAPI.lua_setfield(L, meta, "__index");
            LuaAPI.lua_getref(L, m_Env.MakeNewIndexRef);
            LuaAPI.lua_pushvalue(L, meta + 3);
            PushFunction(L, binder.NewIndex);
            LuaAPI.lua_pcall(L, 2, 1, 0);
            LuaAPI.lua_setfield(L, meta, "__newindex");
            LuaAPI.lua_pushvalue(L, meta);
            PushRawFunction(L, m_Gc);
            LuaAPI.lua_setfield(L, -2, "__gc");
            LuaAPI.lua_pop(L, 1);
            SetField(L, meta, "__tostring", TypeBinder.ToStringFunction);
            SetField(L, meta, "__eq", binder.Equal);
            if (binder.Length != null)
            {
                SetField(L, meta, "__len", binder.Length);
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                SetField(L, meta, "__call", binder.CallDelegate);
                SetField(L, meta, "__add", TypeBinder.CombineDelegates);
                SetField(L, meta, "__sub", TypeBinder.RemoveDelegate);
            }
            foreach (KeyValuePair<string, LuaDLL.lua_CSFunction> op in binder.Operators)
            {
                SetField(L, meta, op.Key, op.Value);
            }
            LuaAPI.lua_pushvalue(L, meta);
            int r = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            int old;
            if (m_MetaRefs.TryGetValue(type, out old))
            {
                LuaAPI.luaL_unref(L, LuaIndexes.LUA_REGISTRYINDEX, old);
            }
            m_MetaRefs[type] = r;
            LuaAPI.lua_settop(L, meta - 1);
        }

        /// <summary>Stack: class table, its metatable, static getters, static setters; pops them.</summary>
        internal void FinishClass(IntPtr L, Type type)
        {
            int cls = LuaAPI.lua_gettop(L) - 3;
            int clsMeta = cls + 1;
            TypeBinder binder = TypeBinder.Get(type);
            LuaAPI.lua_getref(L, m_Env.MakeClsIndexRef);
            LuaAPI.lua_pushvalue(L, cls + 2);
            PushFunction(L, binder.StaticIndex);
            LuaAPI.lua_pcall(L, 2, 1, 0);
            LuaAPI.lua_setfield(L, clsMeta, "__index");
            LuaAPI.lua_getref(L, m_Env.MakeClsNewIndexRef);
            LuaAPI.lua_pushvalue(L, cls + 3);
            PushFunction(L, binder.StaticNewIndex);
            LuaAPI.lua_pcall(L, 2, 1, 0);
            LuaAPI.lua_setfield(L, clsMeta, "__newindex");
            LuaAPI.lua_getfield(L, clsMeta, "__call");
            bool hasCreator = LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TNIL;
            LuaAPI.lua_pop(L, 1);
            if (!hasCreator && !m_WrapLoaders.ContainsKey(type) && !type.IsEnum && !type.IsInterface && !type.IsAbstract)
            {
                SetField(L, clsMeta, "__call", binder.Construct);
            }
            LuaAPI.lua_pushvalue(L, clsMeta);
            LuaAPI.lua_setmetatable(L, cls);
            LuaAPI.lua_getref(L, m_ClsTypeRef);
            LuaAPI.lua_pushvalue(L, cls);
            PushAny(L, type);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);
            LuaAPI.lua_pushvalue(L, cls);
            m_ClassRefs[type] = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            LuaAPI.lua_settop(L, cls - 1);
        }

        internal int ImportType(IntPtr L)
        {
            Type t = TypeBinder.FindType(LuaAPI.lua_tostring(L, 1));
            if (t == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                PushClassTable(L, t);
            }
            return 1;
        }

        /// <summary>typeof(CS.Some.Type) gives the System.Type of a class table.</summary>
        internal int TypeOf(IntPtr L)
        {
            object t;
            int score;
            TryGetValue(L, 1, typeof(Type), out t, out score);
            PushAny(L, t);
            return 1;
        }
    }
}
