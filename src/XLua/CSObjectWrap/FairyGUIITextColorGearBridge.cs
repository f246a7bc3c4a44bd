/*
 * Exposes a Lua table as a FairyGUI text color gear, where each property read or write gets or
 * sets the same-named field on the referenced table through the Lua stack. Each accessor pushes
 * the table and a key, runs a protected table get or set, and converts the Color with the
 * environment's translator. It then pops what it pushed, so the stack ends at its starting height.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    public class FairyGUIITextColorGearBridge : LuaBase, FairyGUI.ITextColorGear, FairyGUI.IColorGear 
    {
        public FairyGUIITextColorGearBridge(int reference, LuaEnv luaenv): base(reference, luaenv)
        {
			
		}
		
		/// <summary>
		/// Static factory returning a bridge bound to the table held under the given registry
		/// reference in the given environment.
		/// </summary>
		public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIITextColorGearBridge(reference, luaenv);
        }
		
		public UnityEngine.Color strokeColor
        {
            get
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "strokeColor");
				// The protected get pops the key and pushes the field value, leaving the table at
				// -2 and the value at -1. A nonzero result means a Lua error, which is reported
				// against the height recorded before anything was pushed.
				if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                UnityEngine.Color __gen_ret;
				translator.Get(L, -1, out __gen_ret);
                // Pops both the value and the table, returning the stack to the height it had on
                // entry.
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
		    set
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "strokeColor");
                translator.PushUnityEngineColor(L, value);
                
                // The protected set pops the key and the value, leaving only the table, which the
                // following pop removes.
                if (0 != LuaAPI.xlua_psettable(L, -3))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                LuaAPI.lua_pop(L, 1);
            }
        }
        
		/// <summary>
		/// As an explicit interface member this is reachable only through an IColorGear reference,
		/// yet it reads and writes the table's color field in the same way strokeColor does.
		/// </summary>
		UnityEngine.Color FairyGUI.IColorGear.color
        {
            get
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "color");
				if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                UnityEngine.Color __gen_ret;
				translator.Get(L, -1, out __gen_ret);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
		    set
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "color");
                translator.PushUnityEngineColor(L, value);
                
                if (0 != LuaAPI.xlua_psettable(L, -3))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                LuaAPI.lua_pop(L, 1);
            }
        }
	}
}
