// Stand-in for XLua's LuaEnv (replacement for the XLua runtime, on real Lua 5.4).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>A Lua error raised to C#; the message is the Lua error text with its traceback.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    public partial class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        const string Prelude = @"
local ERR, import_type, tracer = ...
local error, select, rawget, rawset, setmetatable, type, tostring = error, select, rawget, rawset, setmetatable, type, tostring
local function pass(...)
    if ... == ERR then error(select(2, ...), 2) end
    return ...
end
local function wrap(f)
    return function(...) return pass(f(...)) end
end
import_type = wrap(import_type)
local h = {}
h.wrap = wrap
h.errfunc = function(e)
    if type(e) ~= 'string' then e = tostring(e) end
    return tracer(e, 2)
end
h.pgettable = function(t, k) return t[k] end
h.psettable = function(t, k, v) t[k] = v end
h.make_index = function(methods, getters, fallback)
    return function(o, k)
        local v = rawget(methods, k)
        if v ~= nil then return v end
        v = rawget(getters, k)
        if v ~= nil then return v(o) end
        local kind
        kind, v = fallback(o, k)
        if kind == 1 then rawset(methods, k, v) end
        return v
    end
end
h.make_newindex = function(setters, fallback)
    return function(o, k, v)
        local s = rawget(setters, k)
        if s ~= nil then s(o, v) return end
        fallback(o, k, v)
    end
end
h.make_cls_index = function(getters, fallback)
    return function(t, k)
        local g = rawget(getters, k)
        if g ~= nil then return g() end
        local kind, v = fallback(k)
        if kind == 1 then rawset(t, k, v) end
        return v
    end
end
h.make_cls_newindex = function(setters, fallback)
    return function(t, k, v)
        local s = rawget(setters, k)
        if s ~= nil then s(v) return end
        fallback(k, v)
    end
end
local function ns(path)
    return setmetatable({}, {__index = function(t, k)
        if type(k) ~= 'string' then return nil end
        local full = path and (path .. '.' .. k) or k
        local cls = import_type(full)
        if cls == nil then cls = ns(full) end
        rawset(t, k, cls)
        return cls
    end})
end
CS = ns(nil)
return h
";

        internal IntPtr m_L;
        ObjectTranslator m_Translator;
        int m_ErrorFuncRef;
        int m_WrapRef;
        bool m_Disposed;
        readonly List<CustomLoader> m_Loaders = new List<CustomLoader>();
        readonly ConcurrentQueue<KeyValuePair<int, bool>> m_PendingUnrefs = new ConcurrentQueue<KeyValuePair<int, bool>>();
        LuaTable m_Global;
        internal int MakeIndexRef, MakeNewIndexRef, MakeClsIndexRef, MakeClsNewIndexRef;

        public LuaEnv()
        {
            IntPtr L = LuaAPI.luaL_newstate();
            if (L == IntPtr.Zero)
            {
                throw new LuaException("cannot create a Lua state");
            }
            m_L = L;
            LuaAPI.luaL_openlibs(L);
            m_Translator = new ObjectTranslator(this, L);
            ObjectTranslatorPool.Instance.Add(L, m_Translator);
            RegisterGenerated(m_Translator);

            byte[] prelude = Encoding.UTF8.GetBytes(Prelude);
            if (LuaAPI.luaL_loadbufferx(L, prelude, (UIntPtr)prelude.Length, "=xlua_prelude", null) != 0)
            {
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            }
            LuaAPI.lua_pushlightuserdata(L, FunctionDispatcher.ErrorMarker);
            m_Translator.PushRawFunction(L, m_Translator.ImportType);
            LuaAPI.lua_getglobal(L, "debug");
            LuaAPI.lua_getfield(L, -1, "traceback");
            LuaAPI.lua_remove(L, -2);
            if (LuaAPI.lua_pcall(L, 3, 1, 0) != 0)
            {
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            }
            int h = LuaAPI.lua_gettop(L);
            m_WrapRef = FieldRef(L, h, "wrap");
            m_ErrorFuncRef = FieldRef(L, h, "errfunc");
            MakeIndexRef = FieldRef(L, h, "make_index");
            MakeNewIndexRef = FieldRef(L, h, "make_newindex");
            MakeClsIndexRef = FieldRef(L, h, "make_cls_index");
            MakeClsNewIndexRef = FieldRef(L, h, "make_cls_newindex");
            LuaAPI.lua_getfield(L, h, "pgettable");
            LuaAPI.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_pgettable");
            LuaAPI.lua_getfield(L, h, "psettable");
            LuaAPI.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_psettable");
            LuaAPI.lua_pop(L, 1);

            m_Translator.Init(L);
            m_Translator.PushFunction(L, m_Translator.TypeOf);
            LuaAPI.lua_setglobal(L, "typeof");
            InstallPrint(L);

            // require goes through package.searchers; the custom loaders come right after preload.
            LuaAPI.lua_getglobal(L, "table");
            LuaAPI.lua_getfield(L, -1, "insert");
            LuaAPI.lua_getglobal(L, "package");
            LuaAPI.lua_getfield(L, -1, "searchers");
            LuaAPI.lua_remove(L, -2);
            LuaAPI.lua_pushinteger(L, 2);
            m_Translator.PushFunction(L, LoaderSearcher);
            // Only the CustomLoader searcher is inserted, at index 2 right after preload. XLua
            // also adds searchers for Resources and StreamingAssets, so require here never looks
            // in either place.
            LuaAPI.lua_pcall(L, 3, 0, 0);
            LuaAPI.lua_pop(L, 1);

            LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, 2);
            m_Global = new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
        }

        /// <summary>Implemented by the generated registration file: lists the wraps, bridges and DelegateBridge.</summary>
        partial void RegisterGenerated(ObjectTranslator translator);

        /// <summary>Routes Lua's print to the engine log (LuaEnv.Print.cs).</summary>
        partial void InstallPrint(IntPtr L);

        static int FieldRef(IntPtr L, int table, string name)
        {
            LuaAPI.lua_getfield(L, table, name);
            return LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        public IntPtr L
        {
            get { return rawL; }
        }

        /// <summary>
        /// rawL throws InvalidOperationException here once the env is disposed, and L goes through
        /// it. In XLua rawL is a plain field that just reads IntPtr.Zero after disposal, and only L
        /// throws.
        /// </summary>
        public IntPtr rawL
        {
            get
            {
                if (m_Disposed)
                {
                    throw new InvalidOperationException("the LuaEnv has been disposed");
                }
                return m_L;
            }
        }

        public int errorFuncRef
        {
            get { return m_ErrorFuncRef; }
        }

        public ObjectTranslator translator
        {
            get { return m_Translator; }
        }

        internal int WrapRef
        {
            get { return m_WrapRef; }
        }

        internal bool Disposed
        {
            get { return m_Disposed; }
        }

        public LuaTable Global
        {
            get { return m_Global; }
        }

        public LuaTable NewTable()
        {
            IntPtr L = rawL;
            ReleasePending();
            LuaAPI.lua_createtable(L, 0, 0);
            return new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(Encoding.UTF8.GetBytes(chunk), chunkName, env);
        }

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            IntPtr L = rawL;
            ReleasePending();
            int oldTop = LuaAPI.lua_gettop(L);
            int errFunc = LuaAPI.load_error_func(L, m_ErrorFuncRef);
            chunk = StripBom(chunk);
            if (LuaAPI.luaL_loadbufferx(L, chunk, (UIntPtr)chunk.Length, chunkName, null) != 0)
            {
                ThrowExceptionFromError(oldTop);
            }
            if (env != null)
            {
                env.push(L);
                LuaAPI.lua_setupvalue(L, -2, 1);
            }
            if (LuaAPI.lua_pcall(L, 0, LuaAPI.LUA_MULTRET, errFunc) != 0)
            {
                ThrowExceptionFromError(oldTop);
            }
            object[] results = m_Translator.PopResults(L, errFunc);
            LuaAPI.lua_settop(L, oldTop);
            return results;
        }

        internal static byte[] StripBom(byte[] chunk)
        {
            if (chunk.Length >= 3 && chunk[0] == 0xEF && chunk[1] == 0xBB && chunk[2] == 0xBF)
            {
                byte[] rest = new byte[chunk.Length - 3];
                Array.Copy(chunk, 3, rest, 0, rest.Length);
                return rest;
            }
            return chunk;
        }

        public void ThrowExceptionFromError(int oldTop)
        {
            IntPtr L = rawL;
            object err = m_Translator.GetObject(L, -1, typeof(object));
            LuaAPI.lua_settop(L, oldTop);
            Exception inner = err as Exception;
            if (inner != null)
            {
                throw inner;
            }
            // A nil error object gives the text "(error object is nil)" in this stub, where XLua
            // uses "Unknown Lua Error".
            throw new LuaException(err == null ? "(error object is nil)" : err.ToString());
        }

        public void AddLoader(CustomLoader loader)
        {
            m_Loaders.Add(loader);
        }

        int LoaderSearcher(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            foreach (CustomLoader loader in m_Loaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes == null)
                {
                    continue;
                }
                bytes = StripBom(bytes);
                if (LuaAPI.luaL_loadbufferx(L, bytes, (UIntPtr)bytes.Length, "@" + path, null) != 0)
                {
                    return LuaAPI.luaL_error(L, "error loading module " + name + " from CustomLoader, " + LuaAPI.lua_tostring(L, -1));
                }
                LuaAPI.lua_pushstring(L, path);
                return 2;
            }
            LuaAPI.lua_pushstring(L, "\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }

        /// <summary>require(name) runs the C# opener, which pushes the module.</summary>
        public void AddBuildin(string name, LuaDLL.lua_CSFunction initer)
        {
            IntPtr L = rawL;
            LuaAPI.lua_getglobal(L, "package");
            LuaAPI.lua_getfield(L, -1, "preload");
            m_Translator.PushFunction(L, initer);
            LuaAPI.lua_setfield(L, -2, name);
            LuaAPI.lua_pop(L, 2);
        }

        public void GC()
        {
            IntPtr L = rawL;
            ReleasePending();
            LuaAPI.lua_gc(L, LuaAPI.LUA_GCCOLLECT, 0);
        }

        internal void EnqueueUnref(int reference, bool isDelegateBridge)
        {
            if (!m_Disposed)
            {
                m_PendingUnrefs.Enqueue(new KeyValuePair<int, bool>(reference, isDelegateBridge));
            }
        }

        /// <summary>Releases the handles that C# dropped (queued by finalizers); runs on the main thread at GC, NewTable, DoString.</summary>
        internal void ReleasePending()
        {
            if (m_Disposed)
            {
                return;
            }
            KeyValuePair<int, bool> item;
            while (m_PendingUnrefs.TryDequeue(out item))
            {
                if (item.Value)
                {
                    m_Translator.ReleaseBridge(m_L, item.Key);
                }
                LuaAPI.luaL_unref(m_L, LuaIndexes.LUA_REGISTRYINDEX, item.Key);
            }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            IntPtr L = m_L;
            // The state is closed even while C# still holds delegates bound to Lua functions.
            // XLua's Dispose throws InvalidOperationException in that case and leaves the env
            // open.
            LuaAPI.lua_close(L);
            m_Disposed = true;
            ObjectTranslatorPool.Instance.Remove(L);
            m_L = IntPtr.Zero;
            GC_SuppressQueue();
        }

        void GC_SuppressQueue()
        {
            KeyValuePair<int, bool> item;
            while (m_PendingUnrefs.TryDequeue(out item))
            {
            }
        }
    }
}
