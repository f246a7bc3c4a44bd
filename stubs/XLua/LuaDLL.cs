// Stand-in for XLua's native API class XLua.LuaDLL (replacement for the XLua runtime, on Lua 5.4 through KeraLua's liblua54).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = -1000000 - 1000;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public static class LuaDLL
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int lua_CSFunction(IntPtr L);

        public static class Lua
        {
            const string DLL = "lua54";
            internal const int LUA_MULTRET = -1;
            internal const int LUA_RIDX_MAINTHREAD = 1;
            internal const int LUA_GCCOLLECT = 2;

            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr luaL_newstate();
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_openlibs(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_close(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushvalue(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rotate(IntPtr L, int idx, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_absindex(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_checkstack(IntPtr L, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_type")] static extern int lua_type_raw(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_raw(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_isinteger(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_tothread(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern UIntPtr lua_rawlen(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawequal(IntPtr L, int a, int b);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushnil(IntPtr L);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnumber(IntPtr L, double n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushinteger(IntPtr L, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_raw(IntPtr L, int b);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getglobal(IntPtr L, string name);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_gettable(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getfield(IntPtr L, int idx, string k);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawget(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_getmetatable(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_setglobal(IntPtr L, string name);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_settable(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_setfield(IntPtr L, int idx, string k);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawset(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void lua_rawseti(IntPtr L, int idx, long n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_setmetatable(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_next(IntPtr L, int idx);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int lua_gc(IntPtr L, int what, int data);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_ref(IntPtr L, int t);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern void luaL_unref(IntPtr L, int t, int r);
            [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)] internal static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);

            // --- the API the generated code calls ---

            public static void lua_pop(IntPtr L, int n) { lua_settop(L, -n - 1); }

            public static void lua_remove(IntPtr L, int idx)
            {
                lua_rotate(L, idx, -1);
                lua_pop(L, 1);
            }

            public static LuaTypes lua_type(IntPtr L, int idx) { return (LuaTypes)lua_type_raw(L, idx); }

            public static bool lua_isnil(IntPtr L, int idx) { return lua_type_raw(L, idx) == (int)LuaTypes.LUA_TNIL; }

            public static bool lua_isfunction(IntPtr L, int idx) { return lua_type_raw(L, idx) == (int)LuaTypes.LUA_TFUNCTION; }

            public static bool lua_toboolean(IntPtr L, int idx) { return lua_toboolean_raw(L, idx) != 0; }

            public static double lua_tonumber(IntPtr L, int idx) { return lua_tonumberx(L, idx, IntPtr.Zero); }

            public static int xlua_tointeger(IntPtr L, int idx)
            {
                if (lua_isinteger(L, idx) != 0)
                {
                    return (int)lua_tointegerx(L, idx, IntPtr.Zero);
                }
                // A non-integral number is truncated toward zero here (2.5 gives 2, -2.5 gives
                // -2). xLua's native xlua_tointeger goes through lua_tointeger, which returns 0
                // for a number that has a fractional part.
                return (int)(long)lua_tonumberx(L, idx, IntPtr.Zero);
            }

            public static string lua_tostring(IntPtr L, int idx)
            {
                byte[] bytes = lua_tobytes(L, idx);
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }

            public static byte[] lua_tobytes(IntPtr L, int idx)
            {
                int t = lua_type_raw(L, idx);
                if (t != (int)LuaTypes.LUA_TSTRING && t != (int)LuaTypes.LUA_TNUMBER)
                {
                    return null;
                }
                if (t == (int)LuaTypes.LUA_TNUMBER)
                {
                    // Convert a copy so the number on the stack stays a number.
                    lua_pushvalue(L, idx);
                    byte[] copy = lua_tobytes(L, -1);
                    lua_pop(L, 1);
                    return copy;
                }
                UIntPtr len;
                IntPtr p = lua_tolstring(L, idx, out len);
                byte[] bytes = new byte[(int)len];
                Marshal.Copy(p, bytes, 0, bytes.Length);
                return bytes;
            }

            public static void lua_pushstring(IntPtr L, string s)
            {
                if (s == null)
                {
                    lua_pushnil(L);
                    return;
                }
                lua_pushstring(L, Encoding.UTF8.GetBytes(s));
            }

            public static void lua_pushstring(IntPtr L, byte[] s)
            {
                if (s == null)
                {
                    lua_pushnil(L);
                    return;
                }
                lua_pushlstring(L, s, (UIntPtr)s.Length);
            }

            public static void xlua_pushasciistring(IntPtr L, string s) { lua_pushstring(L, s); }

            public static void xlua_pushinteger(IntPtr L, int n) { lua_pushinteger(L, n); }

            public static void lua_pushboolean(IntPtr L, bool b) { lua_pushboolean_raw(L, b ? 1 : 0); }

            public static void lua_getref(IntPtr L, int reference) { lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference); }

            public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
            {
                return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);
            }

            public static int load_error_func(IntPtr L, int errorFuncRef)
            {
                lua_getref(L, errorFuncRef);
                return lua_gettop(L);
            }

            /// <summary>Protected t[key]: the key on top is replaced by the value (0), or an error message is pushed (non-zero).</summary>
            public static int xlua_pgettable(IntPtr L, int idx)
            {
                idx = lua_absindex(L, idx);
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_pgettable");
                lua_pushvalue(L, idx);
                lua_pushvalue(L, -3);
                int status = lua_pcall(L, 2, 1, 0);
                if (status == 0)
                {
                    lua_remove(L, -2);
                }
                return status;
            }

            /// <summary>Protected t[key] = value with key and value on top; both are popped on success.</summary>
            public static int xlua_psettable(IntPtr L, int idx)
            {
                idx = lua_absindex(L, idx);
                lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_psettable");
                lua_pushvalue(L, idx);
                lua_pushvalue(L, -4);
                lua_pushvalue(L, -4);
                int status = lua_pcall(L, 3, 0, 0);
                if (status == 0)
                {
                    lua_pop(L, 2);
                }
                return status;
            }

            public static bool xlua_is_eq_str(IntPtr L, int idx, string s)
            {
                if (lua_type_raw(L, idx) != (int)LuaTypes.LUA_TSTRING)
                {
                    return false;
                }
                return lua_tostring(L, idx) == s;
            }

            /// <summary>
            /// Records the error for the C# function now running; the dispatcher raises it as a Lua error
            /// once that function returns (no native error unwinds through managed frames).
            /// </summary>
            public static int luaL_error(IntPtr L, string message)
            {
                FunctionDispatcher.SetPendingError(message);
                return 0;
            }

            /// <summary>Opener of the builtin module "rapidjson" (encode/decode through LitJson).</summary>
            [MonoPInvokeCallback(typeof(lua_CSFunction))]
            public static int LoadRapidJson(IntPtr L)
            {
                return RapidJson.Open(L);
            }
        }
    }

    /// <summary>
    /// Every C# function reaches Lua as a C closure of one native entry point whose upvalue is the
    /// function's number, wrapped in a Lua closure that turns an error marker into error().
    /// </summary>
    internal static class FunctionDispatcher
    {
        internal static readonly IntPtr ErrorMarker = new IntPtr(0x58_4C_55_41);
        static readonly LuaDLL.lua_CSFunction s_Entry = Entry;
        internal static readonly IntPtr EntryPointer = Marshal.GetFunctionPointerForDelegate(s_Entry);
        static readonly List<LuaDLL.lua_CSFunction> s_Functions = new List<LuaDLL.lua_CSFunction>();
        static readonly Dictionary<LuaDLL.lua_CSFunction, int> s_Ids = new Dictionary<LuaDLL.lua_CSFunction, int>();
        [ThreadStatic] static string s_PendingError;

        internal static void SetPendingError(string message)
        {
            s_PendingError = message ?? "error";
        }

        internal static int GetId(LuaDLL.lua_CSFunction f)
        {
            lock (s_Functions)
            {
                int id;
                if (!s_Ids.TryGetValue(f, out id))
                {
                    id = s_Functions.Count;
                    s_Functions.Add(f);
                    s_Ids.Add(f, id);
                }
                return id;
            }
        }

        internal static LuaDLL.lua_CSFunction Get(int id)
        {
            lock (s_Functions)
            {
                return s_Functions[id];
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int Entry(IntPtr L)
        {
            string saved = s_PendingError;
            s_PendingError = null;
            string error = null;
            int n = 0;
            try
            {
                LuaDLL.lua_CSFunction f = Get((int)LuaDLL.Lua.lua_tointegerx(L, LuaIndexes.LUA_REGISTRYINDEX - 1, IntPtr.Zero));
                n = f(L);
                error = s_PendingError;
            }
            catch (Exception e)
            {
                error = s_PendingError ?? (e is LuaException ? e.Message : "c# exception:" + e);
            }
            s_PendingError = saved;
            if (error == null)
            {
                return n;
            }
            LuaDLL.Lua.lua_checkstack(L, 2);
            LuaDLL.Lua.lua_pushlightuserdata(L, ErrorMarker);
            LuaDLL.Lua.lua_pushstring(L, error);
            return 2;
        }
    }
}
