// Stand-in for XLua's Utils registration helpers used by the generated wraps (replacement for the XLua runtime).
using System;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// Object side: BeginObjectRegister leaves metatable (-4), methods (-3), getters (-2) and setters (-1)
    /// on the stack. Class side: BeginClassRegister leaves the class table (-4), its metatable (-3) and
    /// the static getter/setter tables. Members a wrap does not register are found by reflection.
    /// </summary>
    public static class Utils
    {
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            // type_id is ignored and a fresh metatable is always created, unlike XLua, which
            // fetches the type's registered metatable by name or by type_id.
            LuaAPI.lua_checkstack(L, 8);
            LuaAPI.lua_createtable(L, 0, meta_count + 8);
            LuaAPI.lua_createtable(L, 0, method_count);
            LuaAPI.lua_createtable(L, 0, getter_count);
            LuaAPI.lua_createtable(L, 0, setter_count);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            // The indexer and base_type arguments are ignored here, unlike XLua, which builds
            // __index and __newindex from them.
            translator.FinishObjectMeta(L, type);
        }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            LuaAPI.lua_checkstack(L, 8);
            LuaAPI.lua_createtable(L, 0, class_field_count);
            LuaAPI.lua_createtable(L, 0, 4);
            if (creator != null)
            {
                ObjectTranslatorPool.Instance.Find(L).PushFunction(L, creator);
                LuaAPI.lua_setfield(L, -2, "__call");
            }
            LuaAPI.lua_createtable(L, 0, static_getter_count);
            LuaAPI.lua_createtable(L, 0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.FinishClass(L, type);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            LuaAPI.lua_rawset(L, idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            translator.PushAny(L, obj);
            LuaAPI.lua_rawset(L, idx);
        }
    }
}
