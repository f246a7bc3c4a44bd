/*
 * Forwards FairyGUI tween callbacks to a Lua table: each method looks up the same-named function
 * on the referenced table and calls it method-style, with the table as self and the tweener as the
 * second argument. Every call pushes the environment's error handler first, so a Lua error inside
 * the callback becomes a C# exception. A missing or non-function field raises an exception naming
 * the function. No results are read back, and the stack is cut back to its height before the
 * handler was pushed.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    public class FairyGUIITweenListenerBridge : LuaBase, FairyGUI.ITweenListener 
    {
        public FairyGUIITweenListenerBridge(int reference, LuaEnv luaenv): base(reference, luaenv)
        {
			
		}
		
		public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIITweenListenerBridge(reference, luaenv);
        }
		
		public void OnTweenStart( FairyGUI.GTweener tweener )
        {
            System.IntPtr L = luaEnv.L;
            // Pushes the error handler and returns its stack index, so errorFunc - 1 is the height
            // at entry and the level that every error path and the final settop return to.
            int errorFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "OnTweenStart");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
			if (!LuaAPI.lua_isfunction(L, -1))
            {
			    LuaAPI.xlua_pushasciistring(L, "no such function OnTweenStart");
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
            // Reorders the stack so the function sits below the table. With an empty stack at
            // entry, the handler is at 1, the table at 2 and the function at 3. The copy puts the
            // table at 4, and removing index 2 leaves the function at 2 and the table at 3, with
            // the tweener then pushed at 4.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
			translator.Push(L, tweener);
            
            // Two arguments (self and tweener) and no results, with the handler at index errorFunc
            // receiving any error message.
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            // Also removes the error handler, which is still on the stack after a successful call.
            LuaAPI.lua_settop(L, errorFunc - 1);
            
        }
        
		public void OnTweenUpdate( FairyGUI.GTweener tweener )
        {
            System.IntPtr L = luaEnv.L;
            int errorFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "OnTweenUpdate");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
			if (!LuaAPI.lua_isfunction(L, -1))
            {
			    LuaAPI.xlua_pushasciistring(L, "no such function OnTweenUpdate");
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
			translator.Push(L, tweener);
            
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            
        }
        
		public void OnTweenComplete( FairyGUI.GTweener tweener )
        {
            System.IntPtr L = luaEnv.L;
            int errorFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            ObjectTranslator translator = luaEnv.translator;
            
            LuaAPI.lua_getref(L, luaReference);
			LuaAPI.xlua_pushasciistring(L, "OnTweenComplete");
			if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
			if (!LuaAPI.lua_isfunction(L, -1))
            {
			    LuaAPI.xlua_pushasciistring(L, "no such function OnTweenComplete");
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
			translator.Push(L, tweener);
            
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errorFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errorFunc - 1);
            LuaAPI.lua_settop(L, errorFunc - 1);
            
        }
	}
}
