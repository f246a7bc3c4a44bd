// Stand-in for XLua's LuaBase, LuaTable, LuaFunction and DelegateBridgeBase (replacement for the XLua runtime).
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>A C# handle on a Lua value held in the registry; dropped handles are released on the main thread.</summary>
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        protected readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (luaEnv == null || luaEnv.Disposed)
            {
                return;
            }
            luaEnv.EnqueueUnref(luaReference, this is DelegateBridgeBase);
            if (disposeManagedResources)
            {
                luaEnv.ReleasePending();
            }
        }

        internal virtual void push(IntPtr L)
        {
            LuaAPI.lua_getref(L, luaReference);
        }

        internal LuaEnv Env
        {
            get { return luaEnv; }
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public TValue Get<TValue>(string key)
        {
            TValue value;
            Get(key, out value);
            return value;
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            IntPtr L = luaEnv.rawL;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = LuaAPI.lua_gettop(L);
            push(L);
            translator.PushAny(L, key);
            if (LuaAPI.xlua_pgettable(L, -2) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            try
            {
                object v = translator.GetObject(L, -1, typeof(TValue));
                // A null from the translator becomes default(TValue), so a nil read into an int
                // gives 0 in this stub; xLua's LuaTable.Get instead throws InvalidCastException
                // when the value is nil and TValue is a value type.
                value = v == null ? default(TValue) : (TValue)v;
            }
            finally
            {
                LuaAPI.lua_settop(L, oldTop);
            }
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            IntPtr L = luaEnv.rawL;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = LuaAPI.lua_gettop(L);
            push(L);
            translator.PushAny(L, key);
            translator.PushAny(L, value);
            if (LuaAPI.xlua_psettable(L, -3) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            LuaAPI.lua_settop(L, oldTop);
        }

        /// <summary>Reads a dotted path ("a.b.c") from this table; a missing step gives default.</summary>
        public T GetInPath<T>(string path)
        {
            IntPtr L = luaEnv.rawL;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = LuaAPI.lua_gettop(L);
            try
            {
                push(L);
                foreach (string part in path.Split('.'))
                {
                    if (LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TTABLE && LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TUSERDATA)
                    {
                        return default(T);
                    }
                    LuaAPI.lua_pushstring(L, part);
                    if (LuaAPI.xlua_pgettable(L, -2) != 0)
                    {
                        luaEnv.ThrowExceptionFromError(oldTop);
                    }
                    LuaAPI.lua_remove(L, -2);
                }
                object v = translator.GetObject(L, -1, typeof(T));
                // As in Get, a nil end value read into a value type yields default(T) here, where
                // xLua's GetInPath throws InvalidCastException for nil assigned to a value type.
                return v == null ? default(T) : (T)v;
            }
            finally
            {
                LuaAPI.lua_settop(L, oldTop);
            }
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            IntPtr L = luaEnv.rawL;
            push(L);
            // A null metaTable pushes nil, which clears the table's metatable in this stub; xLua's
            // SetMetaTable calls push on the argument without a null check.
            if (metaTable == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                metaTable.push(L);
            }
            LuaAPI.lua_setmetatable(L, -2);
            LuaAPI.lua_pop(L, 1);
        }

        public override string ToString()
        {
            return "table :" + luaReference;
        }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>Calls the function; returns its results, or null when it returned none.</summary>
        public object[] Call(params object[] args)
        {
            IntPtr L = luaEnv.rawL;
            ObjectTranslator translator = luaEnv.translator;
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            push(L);
            int n = args == null ? 0 : args.Length;
            LuaAPI.lua_checkstack(L, n + 2);
            for (int i = 0; i < n; i++)
            {
                translator.PushAny(L, args[i]);
            }
            if (LuaAPI.lua_pcall(L, n, LuaAPI.LUA_MULTRET, errFunc) != 0)
            {
                luaEnv.ThrowExceptionFromError(oldTop);
            }
            object[] results = translator.PopResults(L, errFunc);
            LuaAPI.lua_settop(L, oldTop);
            return results;
        }

        public override string ToString()
        {
            return "function :" + luaReference;
        }
    }

    /// <summary>Base of the generated DelegateBridge: one instance per Lua function handed to C#.</summary>
    public class DelegateBridgeBase : LuaBase
    {
        protected readonly int errorFuncRef;
        internal readonly Dictionary<Type, Delegate> DelegateCache = new Dictionary<Type, Delegate>();

        public DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }

        /// <summary>The generated bridge maps the delegate types it knows; others are built by the translator.</summary>
        public virtual Delegate GetDelegateByType(Type type)
        {
            return null;
        }

        /// <summary>Calls the Lua function with the given arguments and converts its first result to returnType.</summary>
        public object InvokeLua(object[] args, Type returnType)
        {
            IntPtr L = luaEnv.rawL;
            ObjectTranslator translator = luaEnv.translator;
            int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
            push(L);
            LuaAPI.lua_checkstack(L, args.Length + 2);
            foreach (object arg in args)
            {
                translator.PushAny(L, arg);
            }
            bool hasResult = returnType != typeof(void);
            if (LuaAPI.lua_pcall(L, args.Length, hasResult ? 1 : 0, errFunc) != 0)
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            object result = null;
            if (hasResult)
            {
                result = translator.GetObject(L, errFunc + 1, returnType);
                if (result == null && returnType.IsValueType)
                {
                    result = Activator.CreateInstance(returnType);
                }
            }
            LuaAPI.lua_settop(L, errFunc - 1);
            return result;
        }
    }
}
