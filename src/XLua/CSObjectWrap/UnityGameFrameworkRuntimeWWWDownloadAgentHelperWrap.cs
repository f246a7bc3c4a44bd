/*
 * Exposes WWWDownloadAgentHelper to Lua scripts through xLua. __Register builds the instance
 * method table and the class table for one Lua state, and the other static callbacks are the
 * native entry points Lua invokes. Each callback looks up the ObjectTranslator for the calling
 * state, reads its arguments from the Lua stack (the helper instance sits at index 1 for instance
 * calls) and forwards them to the C# object. Overloads are chosen by argument count and Lua type.
 * C# exceptions are caught and re-raised as Lua errors, and events appear in Lua as methods that
 * take "+" or "-" followed by a function.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class UnityGameFrameworkRuntimeWWWDownloadAgentHelperWrap
    {
        /// <summary>
        /// Registration is tied to the translator found for L, so it has to run once per Lua state
        /// before scripts use the type. The method registrations must sit between
        /// BeginObjectRegister and EndObjectRegister, and the class setup between
        /// BeginClassRegister and EndClassRegister.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UnityGameFramework.Runtime.WWWDownloadAgentHelper);
            // The 6 is the method slot count and has to match the six RegisterFunc calls below.
            // The zeros mean no metamethods, getters or setters, so adding a method means raising
            // this number.
            Utils.BeginObjectRegister(type, L, translator, 0, 6, 0, 0, -1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Download", _m_Download);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reset", _m_Reset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
            // Events get no add or remove accessors in Lua. They are registered as ordinary
            // methods whose second argument picks subscribe or unsubscribe.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DownloadAgentHelperUpdate", _e_DownloadAgentHelperUpdate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DownloadAgentHelperComplete", _e_DownloadAgentHelperComplete);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DownloadAgentHelperError", _e_DownloadAgentHelperError);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Installs __CreateInstance as the constructor that Lua calls on the class table. The
            // zero counts mean no static getters or setters.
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
                    UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_ret = new UnityGameFramework.Runtime.WWWDownloadAgentHelper();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (Exception gen_e)
            {
                // luaL_error raises a Lua error and does not return normally, so the return only
                // satisfies the int signature. The exception's ToString text, stack trace
                // included, becomes the Lua error message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWDownloadAgentHelper constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Download(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
                int gen_param_count = LuaAPI.lua_gettop(L);

                if (gen_param_count == 3 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && translator.Assignable<object>(L, 3))
                {
                    string _downloadUri = LuaAPI.lua_tostring(L, 2);
                    object _userData = translator.GetObject(L, 3, typeof(object));
                    gen_to_be_invoked.Download(_downloadUri, _userData);
                    return 0;
                }
                if (gen_param_count == 4 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER && translator.Assignable<object>(L, 4))
                {
                    string _downloadUri = LuaAPI.lua_tostring(L, 2);
                    // The Lua number is narrowed to an int, so positions are limited to the int
                    // range.
                    int _fromPosition = LuaAPI.xlua_tointeger(L, 3);
                    object _userData = translator.GetObject(L, 4, typeof(object));
                    gen_to_be_invoked.Download(_downloadUri, _fromPosition, _userData);
                    return 0;
                }
                if (gen_param_count == 5 && (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER && LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TNUMBER && translator.Assignable<object>(L, 5))
                {
                    string _downloadUri = LuaAPI.lua_tostring(L, 2);
                    int _fromPosition = LuaAPI.xlua_tointeger(L, 3);
                    // Both range ends are read the same way. Nothing here checks that fromPosition
                    // comes before toPosition.
                    int _toPosition = LuaAPI.xlua_tointeger(L, 4);
                    object _userData = translator.GetObject(L, 5, typeof(object));
                    gen_to_be_invoked.Download(_downloadUri, _fromPosition, _toPosition, _userData);
                    return 0;
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the count or any argument type fails every branch, for example when a
            // number is passed as the URI.
            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWDownloadAgentHelper.Download!");
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Reset(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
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
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Dispose();
                return 0;
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _e_DownloadAgentHelperUpdate(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
                EventHandler<GameFramework.Download.DownloadAgentHelperUpdateEventArgs> gen_delegate = translator.GetDelegate<EventHandler<GameFramework.Download.DownloadAgentHelperUpdateEventArgs>>(L, 3);
                // The delegate is fetched and checked before the argument count. A missing or
                // non-function third argument therefore gives this message even when the count is
                // also wrong.
                if (gen_delegate == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler<GameFramework.Download.DownloadAgentHelperUpdateEventArgs>!");
                }

                if (gen_param_count == 3)
                {
                    // Only the exact strings "+" and "-" are recognised. Any other second argument
                    // falls through to the invalid-arguments error.
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperUpdate += gen_delegate;
                        return 0;
                    }

                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperUpdate -= gen_delegate;
                        return 0;
                    }
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // This error call does not return normally, so the return 0 after it is not reached.
            LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWDownloadAgentHelper.DownloadAgentHelperUpdate!");
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _e_DownloadAgentHelperComplete(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
                EventHandler<GameFramework.Download.DownloadAgentHelperCompleteEventArgs> gen_delegate = translator.GetDelegate<EventHandler<GameFramework.Download.DownloadAgentHelperCompleteEventArgs>>(L, 3);
                if (gen_delegate == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler<GameFramework.Download.DownloadAgentHelperCompleteEventArgs>!");
                }

                if (gen_param_count == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperComplete += gen_delegate;
                        return 0;
                    }

                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperComplete -= gen_delegate;
                        return 0;
                    }
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWDownloadAgentHelper.DownloadAgentHelperComplete!");
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _e_DownloadAgentHelperError(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                UnityGameFramework.Runtime.WWWDownloadAgentHelper gen_to_be_invoked = (UnityGameFramework.Runtime.WWWDownloadAgentHelper)translator.FastGetCSObj(L, 1);
                EventHandler<GameFramework.Download.DownloadAgentHelperErrorEventArgs> gen_delegate = translator.GetDelegate<EventHandler<GameFramework.Download.DownloadAgentHelperErrorEventArgs>>(L, 3);
                if (gen_delegate == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler<GameFramework.Download.DownloadAgentHelperErrorEventArgs>!");
                }

                if (gen_param_count == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperError += gen_delegate;
                        return 0;
                    }

                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        gen_to_be_invoked.DownloadAgentHelperError -= gen_delegate;
                        return 0;
                    }
                }
            }
            catch (Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.WWWDownloadAgentHelper.DownloadAgentHelperError!");
            return 0;
        }
    }
}
