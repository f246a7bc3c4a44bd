/*
 * Implements FairyGUI.IKeyboard by forwarding each member to a field of the same name on a Lua
 * table held through luaReference. Methods push an error handler, look the function up on the
 * table and call it with the table as self. They then reset the stack to just below the handler.
 * The properties read the field's value without calling anything. A Lua error or a missing
 * function is rethrown as a C# exception.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class FairyGUIIKeyboardBridge : LuaBase, FairyGUI.IKeyboard
    {
        public FairyGUIIKeyboardBridge(int reference, XLua.LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Factory that returns a bridge bound to the given Lua reference.
        /// </summary>
        public static new LuaBase __Create(int reference, XLua.LuaEnv luaenv)
        {
            return new FairyGUIIKeyboardBridge(reference, luaenv);
        }
        
        public System.String GetInput()
        {
            var L = luaEnv.L;
            // load_error_func pushes the error handler and returns its stack index. All later
            // stack positions and the final reset are measured from it.
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference); LuaAPI.xlua_pushasciistring(L, "GetInput");
            // A failed lookup unwinds the stack to just below the handler before throwing.
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            // A missing or non-function field raises "no such function GetInput" rather than
            // attempting the call.
            if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function GetInput");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            // With handler at index e, the stack holds table (e+1) and function (e+2). Pushing the
            // table again and removing the original leaves function at e+1 and self at e+2.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            // One argument (self), one result, with the handler at errFunc catching errors.
            var __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
			// After the call the single result sits where the function was, at errFunc + 1.
			System.String __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
            // Dropping to errFunc - 1 removes both the result and the handler.
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
                
        public void Open(System.String text, System.Boolean autocorrection, System.Boolean multiline, System.Boolean secure, System.Boolean alert, System.String textPlaceholder, System.Int32 keyboardType, System.Boolean hideInput)
        {
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference); LuaAPI.xlua_pushasciistring(L, "Open");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function Open");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            // Arguments are pushed in the interface's parameter order after self.
            LuaAPI.lua_pushstring(L, text);
            LuaAPI.lua_pushboolean(L, autocorrection);
            LuaAPI.lua_pushboolean(L, multiline);
            LuaAPI.lua_pushboolean(L, secure);
            LuaAPI.lua_pushboolean(L, alert);
            LuaAPI.lua_pushstring(L, textPlaceholder);
            LuaAPI.xlua_pushinteger(L, keyboardType);
            LuaAPI.lua_pushboolean(L, hideInput);
            
            // 9 is self plus the eight parameters, and no results are kept.
            var __gen_error = LuaAPI.lua_pcall(L, 9, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
                
        public void Close()
        {
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference); LuaAPI.xlua_pushasciistring(L, "Close");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if(!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function Close");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            // Only self is passed and no result is kept.
            var __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
            if(__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
                
        
        public Boolean done
        {
            get
            {
                var L = luaEnv.L;
                // Properties push no error handler, so oldTop is the level a failed lookup unwinds
                // to.
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference); 
                LuaAPI.xlua_pushasciistring(L, "done");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(oldTop);
                }
                
				// A missing field reads as nil, which gives false.
				Boolean __gen_ret = LuaAPI.lua_toboolean(L, -1);
                // Pops the field value and the table pushed above.
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
        }
        
        public Boolean supportsCaret
        {
            get
            {
                var L = luaEnv.L;
                int oldTop = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference); 
                LuaAPI.xlua_pushasciistring(L, "supportsCaret");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(oldTop);
                }
                
				Boolean __gen_ret = LuaAPI.lua_toboolean(L, -1);
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
        }
    }
}
