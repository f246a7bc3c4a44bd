/*
 * Lets a Lua table act as a FairyGUI EMRenderTarget. Each interface member looks up the same-named
 * field on the referenced table. The three methods call that field as a method with the table as
 * self, and the property reads it as an integer. A method call pushes the error handler, fetches
 * the field, checks it is a function, reorders the stack, runs it with lua_pcall and restores the
 * stack top. A lookup error, a missing function or a Lua runtime error becomes a C# exception
 * through ThrowExceptionFromError.
 */
using UnityEngine;
using System;
using XLua;
using FairyGUI;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class FairyGUIEMRenderTargetBridge : LuaBase, FairyGUI.EMRenderTarget
    {
        public FairyGUIEMRenderTargetBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Builds a bridge bound to the Lua object at reference in luaenv and returns it typed as
        /// LuaBase.
        /// </summary>
        public static XLua.LuaBase __Create(int reference, XLua.LuaEnv luaenv)
        {
            return new FairyGUIEMRenderTargetBridge(reference, luaenv);
        }
        
        public void EM_BeforeUpdate()
        {
            IntPtr L = luaEnv.L;
            // errFunc is the stack index of the pushed error handler passed to lua_pcall; errFunc -
            // 1 is the top before this call, restored on success and on every error path.
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "EM_BeforeUpdate");
            
            // A nonzero result means indexing the table raised a Lua error, and its message is
            // left on the stack for the exception.
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                // Pushes a message so ThrowExceptionFromError has text to report when the field is
                // nil or not callable.
                LuaAPI.xlua_pushasciistring(L, "no such function EM_BeforeUpdate");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            // The stack is [handler, table, func]. Copying the table and then removing the
            // original at -3 leaves [handler, func, table], so the function receives the table as
            // self, as in a colon call.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            // Passes one argument (self) and expects no results.
            int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        
        public void EM_Update(FairyGUI.UpdateContext context)
        {
            IntPtr L = luaEnv.L;
			int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
		    ObjectTranslator translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "EM_Update");
            
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function EM_Update");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            // The context goes after self as the second argument, which is why lua_pcall is given
            // 2.
            translator.Push(L, context);
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        
        public void EM_Reload()
        {
            IntPtr L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "EM_Reload");
            
            if (0 != LuaAPI.xlua_pgettable(L, -2))
            {
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function EM_Reload");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        
        public int EM_sortingOrder 
        {
            get
            {
                IntPtr L = luaEnv.L;
                // No error handler is pushed here, so this saved top is the level to restore on a
                // failed lookup.
                int __gen_top = LuaAPI.lua_gettop(L);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "EM_sortingOrder");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(__gen_top);
                }
                int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                // Pops the value and the table, leaving the stack at __gen_top.
                LuaAPI.lua_pop(L, 2);
                return __gen_ret;
            }
        }
    }
}
