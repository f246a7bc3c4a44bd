// Stand-in for XLua's Lua print, which writes to the engine log (replacement for the XLua runtime).
using System;
using System.Text;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public partial class LuaEnv
    {
        static readonly LuaDLL.lua_CSFunction s_Print = Print;

        /// <summary>print(...) goes to UnityEngine.Debug.Log as "LUA: " plus the tostring of each argument.</summary>
        partial void InstallPrint(IntPtr L)
        {
            m_Translator.PushFunction(L, s_Print);
            LuaAPI.lua_setglobal(L, "print");
        }

        static int Print(IntPtr L)
        {
            int n = LuaAPI.lua_gettop(L);
            StringBuilder s = new StringBuilder("LUA: ");
            LuaAPI.lua_getglobal(L, "tostring");
            for (int i = 1; i <= n; i++)
            {
                LuaAPI.lua_pushvalue(L, -1);
                LuaAPI.lua_pushvalue(L, i);
                if (LuaAPI.lua_pcall(L, 1, 1, 0) != 0)
                {
                    return LuaAPI.luaL_error(L, LuaAPI.lua_tostring(L, -1));
                }
                if (i > 1)
                {
                    s.Append('\t');
                }
                s.Append(LuaAPI.lua_tostring(L, -1));
                LuaAPI.lua_pop(L, 1);
            }
            UnityEngine.Debug.Log(s.ToString());
            return 0;
        }
    }
}
