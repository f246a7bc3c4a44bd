/*
 * Presents a Lua table as a FairyGUI UI source. Load calls the table's Load function method-style,
 * with the table as self and the callback as its argument, while fileName and loaded read or write
 * same-named table fields. Load runs under the environment's error handler and throws if the field
 * is not a function. The property accessors use a protected table get or set and then pop what
 * they pushed.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    public class FairyGUIIUISourceBridge : LuaBase, FairyGUI.IUISource 
    {
        public FairyGUIIUISourceBridge(int reference, LuaEnv luaenv): base(reference, luaenv)
        {
			
		}
		
		public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIIUISourceBridge(reference, luaenv);
        }
		
		public void Load( FairyGUI.UILoadCallback callback )
        {
            System.IntPtr L = luaEnv.L;
            int errorFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "Load");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
			if (!LuaAPI.lua_isfunction(L, -1))
            {
			    LuaAPI.xlua_pushasciistring(L, "no such function Load");
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
			// The delegate is pushed through the translator, so Lua receives it as the only
			// argument after self.
			translator.Push(L, callback);
            
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // Drops the error handler and returns the stack to its height before Load began.
            LuaAPI.lua_settop(L, errorFunc - 1);
            
        }
        
        public string fileName
        {
            get
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "fileName");
				if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                // Read directly with lua_tostring instead of through the translator, then the
                // value and the table are both popped.
                string __gen_ret = LuaAPI.lua_tostring(L, -1);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
		    set
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "fileName");
                // The stack now holds the table, the key and the value, which is why the protected
                // set uses -3 to reach the table.
                LuaAPI.lua_pushstring(L, value);
                
                if (0 != LuaAPI.xlua_psettable(L, -3))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                LuaAPI.lua_pop(L, 1);
            }
        }
        
        /// <summary>
        /// This property is read-only. lua_toboolean follows Lua truthiness, so a nil or false
        /// field reads as false and any other value, including 0, reads as true.
        /// </summary>
        public bool loaded
        {
            get
            {
                System.IntPtr L = luaEnv.L;
                int top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
				LuaAPI.xlua_pushasciistring(L, "loaded");
				if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(top);
                }
                bool __gen_ret = LuaAPI.lua_toboolean(L, -1);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
        }
	}
}
