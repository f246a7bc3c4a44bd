/*
 * Exposes WWWWebRequestAgentHelper to Lua through xLua, following the same pattern as the download
 * helper wrapper. __Register installs five instance methods and a constructor for one Lua state.
 * Each callback reads its arguments from the calling state's stack, calls the C# object and turns
 * thrown exceptions into Lua errors. Request picks an overload by argument count and converts a
 * Lua string into a byte array for the post data form. Events are driven from Lua as methods
 * taking "+" or "-" followed by a function.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UnityGameFrameworkRuntimeWWWWebRequestAgentHelperWrap
    {
        /// <summary>
        /// Registration is tied to the translator for L, so it must run for each Lua state before
        /// scripts touch the type. Begin and End calls bracket the method table and the class
        /// table.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UnityGameFramework.Runtime.WWWWebRequestAgentHelper);
            // The 5 counts the RegisterFunc calls that follow and has to change along with them.
            // There are no metamethods, getters or setters.
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 0, -1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Request", _m_Request);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reset", _m_Reset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "WebRequestAgentHelperComplete", _e_WebRequestAgentHelperComplete);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "WebRequestAgentHelperError", _e_WebRequestAgentHelperError);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Installs __CreateInstance as the constructor reached from the class table, with no
            // static getters or setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_ret = new UnityGameFramework.Runtime.WWWWebRequestAgentHelper();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (Exception gen_e)
            {
                // luaL_error raises a Lua error and does not return normally. The exception text
                // becomes the Lua message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWWebRequestAgentHelper constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Request(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWWebRequestAgentHelper)translator.FastGetCSObj(L, 1);
                int gen_param_count = LuaAPI.lua_gettop(L);

                if (gen_param_count == 3 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<object>(L, 3))
                {
                    string _webRequestUri = LuaAPI.lua_tostring(L, 2);
                    object _userData = translator.GetObject(L, 3, typeof(object));
                    gen_to_be_invoked.Request(_webRequestUri, _userData);
                    return 0;
                }
                // The post data must be nil or a Lua string. A number or table at index 3 fails
                // this check, and with no further branch the call ends in the invalid-arguments
                // error.
                if (gen_param_count == 4 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING) && translator.Assignable<object>(L, 4))
                {
                    string _webRequestUri = LuaAPI.lua_tostring(L, 2);
                    // Converts the Lua string at index 3 into the byte[] that this Request
                    // overload expects.
                    byte[] _postData = LuaAPI.lua_tobytes(L, 3);
                    object _userData = translator.GetObject(L, 4, typeof(object));
                    gen_to_be_invoked.Request(_webRequestUri, _postData, _userData);
                    return 0;
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWWebRequestAgentHelper.Request!");
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Reset(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWWebRequestAgentHelper)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Reset();
                return 0;
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Dispose(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWWebRequestAgentHelper)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Dispose();
                return 0;
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _e_WebRequestAgentHelperComplete(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWWebRequestAgentHelper)translator.FastGetCSObj(L, 1);
                EventHandler<GameFramework.WebRequest.WebRequestAgentHelperCompleteEventArgs> gen_delegate = translator.GetDelegate<EventHandler<GameFramework.WebRequest.WebRequestAgentHelperCompleteEventArgs>>(L, 3);
                // The delegate is checked before the count, so a bad third argument reports this
                // message even when the count is also wrong.
                if (gen_delegate == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler<GameFramework.WebRequest.WebRequestAgentHelperCompleteEventArgs>!");
                }

                if (gen_param_count == 3)
                {
                    // Only the exact strings "+" and "-" match. Anything else falls through to the
                    // invalid-arguments error.
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        gen_to_be_invoked.WebRequestAgentHelperComplete += gen_delegate;
                        return 0;
                    }

                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        gen_to_be_invoked.WebRequestAgentHelperComplete -= gen_delegate;
                        return 0;
                    }
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // luaL_error does not return normally, so the return 0 after it is not reached.
            LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWWebRequestAgentHelper.WebRequestAgentHelperComplete!");
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _e_WebRequestAgentHelperError(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                UnityGameFramework.Runtime.WWWWebRequestAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWWebRequestAgentHelper)translator.FastGetCSObj(L, 1);
                EventHandler<GameFramework.WebRequest.WebRequestAgentHelperErrorEventArgs> gen_delegate = translator.GetDelegate<EventHandler<GameFramework.WebRequest.WebRequestAgentHelperErrorEventArgs>>(L, 3);
                if (gen_delegate == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler<GameFramework.WebRequest.WebRequestAgentHelperErrorEventArgs>!");
                }

                if (gen_param_count == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        gen_to_be_invoked.WebRequestAgentHelperError += gen_delegate;
                        return 0;
                    }

                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        gen_to_be_invoked.WebRequestAgentHelperError -= gen_delegate;
                        return 0;
                    }
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for a wrong count or an operator other than "+" or "-". The error does not
            // return normally.
            LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWWebRequestAgentHelper.WebRequestAgentHelperError!");
            return 0;
        }
    }
}
