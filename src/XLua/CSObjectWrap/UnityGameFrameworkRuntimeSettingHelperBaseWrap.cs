/*
 * Exposes the instance methods of UnityGameFramework.Runtime.SettingHelperBase to Lua through
 * xLua. __Register binds fifteen Lua method names to static callbacks and installs a constructor
 * callback that always raises a Lua error. Each callback finds the ObjectTranslator for the Lua
 * state and reads the receiver from stack slot 1 via GetSelf. It then converts the remaining slots
 * into C# arguments, calls the helper, and returns how many results it pushed. The getters pick
 * between their plain and defaulted overloads by argument count and Lua types, while the other
 * methods read their slots without checks; any C# exception becomes a Lua error.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class UnityGameFrameworkRuntimeSettingHelperBaseWrap
    {
        public static void __Register(IntPtr L)
        {
            // The translator is looked up from the Lua state pointer, so every callback below
            // repeats this lookup rather than holding a shared instance.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UnityGameFramework.Runtime.SettingHelperBase);
            // The 15 matches the fifteen RegisterFunc calls that follow, and the zero counts mean
            // no metamethods, field getters or field setters are added for instances.
            Utils.BeginObjectRegister(type, L, translator, 0, 15, 0, 0, -1);

            // Each name registered here is the key Lua code uses with colon syntax, e.g.
            // helper:Load(), which places the helper in slot 1 before any arguments.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Load", _m_Load);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Save", _m_Save);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HasSetting", _m_HasSetting);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveSetting", _m_RemoveSetting);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveAllSettings", _m_RemoveAllSettings);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBool", _m_GetBool);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBool", _m_SetBool);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetInt", _m_GetInt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetInt", _m_SetInt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetFloat", _m_GetFloat);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFloat", _m_SetFloat);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetString", _m_GetString);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetString", _m_SetString);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetObject", _m_GetObject);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetObject", _m_SetObject);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Calling the type itself from Lua is routed to __CreateInstance, which is the only
            // class-level entry installed here.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            // Constructing the type from Lua always fails with this message, so Lua can only work
            // with helper instances handed to it from C#.
            return LuaAPI.luaL_error(L, "UnityGameFramework.Runtime.SettingHelperBase does not have a constructor!");
        }

        private static UnityGameFramework.Runtime.SettingHelperBase GetSelf(ObjectTranslator translator, IntPtr L)
        {
            // Slot 1 holds the receiver of a colon call. If it holds some other object, the cast
            // throws, and the calling callback's catch turns that into a Lua error.
            return (UnityGameFramework.Runtime.SettingHelperBase)translator.FastGetCSObj(L, 1);
        }

        private static bool IsStringOrNil(IntPtr L, int index)
        {
            // Nil is accepted alongside real strings, so an explicit nil still matches a string
            // parameter during the overload checks in the getters.
            return LuaAPI.lua_isnil(L, index) || LuaAPI.lua_type(L, index) == LuaTypes.LUA_TSTRING;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Load(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                // Load takes no arguments beyond the receiver, so any extra Lua arguments are
                // ignored.
                bool result = helper.Load();
                LuaAPI.lua_pushboolean(L, result);
                // The return value tells Lua how many results were pushed; here it is the single
                // boolean.
                return 1;
            }
            catch (Exception e)
            {
                // Concatenating the exception calls its ToString, so the Lua error text carries
                // the exception type, message and stack trace after the prefix.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Save(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                bool result = helper.Save();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_HasSetting(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                // Unlike the getters, slot 2 is read without a type check, so whatever
                // lua_tostring yields for that slot is passed as the name.
                string settingName = LuaAPI.lua_tostring(L, 2);
                bool result = helper.HasSetting(settingName);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_RemoveSetting(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                helper.RemoveSetting(settingName);
                // Returning 0 pushes nothing, so the Lua call evaluates to no values.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_RemoveAllSettings(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                helper.RemoveAllSettings();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetBool(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                // The count includes the receiver. For example, helper:GetBool("Sound") leaves 2
                // values on the stack, and helper:GetBool("Sound", true) leaves 3.
                int argCount = LuaAPI.lua_gettop(L);
                if (argCount == 2 && IsStringOrNil(L, 2))
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    LuaAPI.lua_pushboolean(L, helper.GetBool(settingName));
                    return 1;
                }

                // The default must be a real Lua boolean; a number or nil in slot 3 matches
                // neither branch and ends at the invalid-arguments error below.
                if (argCount == 3 && IsStringOrNil(L, 2) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    bool defaultValue = LuaAPI.lua_toboolean(L, 3);
                    LuaAPI.lua_pushboolean(L, helper.GetBool(settingName, defaultValue));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            // This is reached only when no branch matched, such as four arguments or a default of
            // the wrong Lua type. A thrown exception returns from the catch instead.
            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.SettingHelperBase.GetBool!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetBool(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                // lua_toboolean follows Lua truthiness: only nil and false give false, so
                // helper:SetBool("x", 0) stores true.
                bool value = LuaAPI.lua_toboolean(L, 3);
                helper.SetBool(settingName, value);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetInt(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                int argCount = LuaAPI.lua_gettop(L);
                // The count and type checks mirror GetBool, with the value pushed back as a Lua
                // integer.
                if (argCount == 2 && IsStringOrNil(L, 2))
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    LuaAPI.xlua_pushinteger(L, helper.GetInt(settingName));
                    return 1;
                }

                // The check requires the Lua number type itself, so a numeric string default such
                // as "5" is rejected even though Lua would normally coerce it.
                if (argCount == 3 && IsStringOrNil(L, 2) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    int defaultValue = LuaAPI.xlua_tointeger(L, 3);
                    LuaAPI.xlua_pushinteger(L, helper.GetInt(settingName, defaultValue));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.SettingHelperBase.GetInt!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetInt(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                // No type check is done on slot 3 here, unlike the defaulted GetInt branch, so the
                // conversion result is whatever xlua_tointeger gives for that slot.
                int value = LuaAPI.xlua_tointeger(L, 3);
                helper.SetInt(settingName, value);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetFloat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                int argCount = LuaAPI.lua_gettop(L);
                if (argCount == 2 && IsStringOrNil(L, 2))
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    // The float is widened to a double for Lua. For example, a stored 0.1f comes
                    // back as about 0.10000000149, not exactly 0.1.
                    LuaAPI.lua_pushnumber(L, helper.GetFloat(settingName));
                    return 1;
                }

                if (argCount == 3 && IsStringOrNil(L, 2) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    // Lua numbers are doubles, so narrowing to float drops precision. For example,
                    // 16777217 in Lua becomes 16777216 here.
                    float defaultValue = (float)LuaAPI.lua_tonumber(L, 3);
                    LuaAPI.lua_pushnumber(L, helper.GetFloat(settingName, defaultValue));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.SettingHelperBase.GetFloat!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetFloat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                // The same double-to-float narrowing applies to stored values, so a value read
                // back by GetFloat may differ from the number Lua passed in.
                float value = (float)LuaAPI.lua_tonumber(L, 3);
                helper.SetFloat(settingName, value);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetString(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                int argCount = LuaAPI.lua_gettop(L);
                if (argCount == 2 && IsStringOrNil(L, 2))
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    LuaAPI.lua_pushstring(L, helper.GetString(settingName));
                    return 1;
                }

                // Because nil passes IsStringOrNil, helper:GetString("k", nil) with an explicit
                // nil still takes the defaulted overload rather than the one-argument one.
                if (argCount == 3 && IsStringOrNil(L, 2) && IsStringOrNil(L, 3))
                {
                    string settingName = LuaAPI.lua_tostring(L, 2);
                    string defaultValue = LuaAPI.lua_tostring(L, 3);
                    LuaAPI.lua_pushstring(L, helper.GetString(settingName, defaultValue));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.SettingHelperBase.GetString!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetString(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                // Both name and value are read without type checks, so a Lua number in either slot
                // reaches the helper as the string lua_tostring produces.
                string value = LuaAPI.lua_tostring(L, 3);
                helper.SetString(settingName, value);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_GetObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                int argCount = LuaAPI.lua_gettop(L);
                // GetObject takes the System.Type in slot 2 and the name in slot 3, the reverse of
                // SetObject's name-then-value order, so Lua callers must pass the type first.
                if (argCount == 3 && translator.Assignable<Type>(L, 2) && IsStringOrNil(L, 3))
                {
                    Type objectType = (Type)translator.GetObject(L, 2, typeof(Type));
                    string settingName = LuaAPI.lua_tostring(L, 3);
                    // PushAny chooses the Lua representation from the returned object's runtime
                    // type, so the caller gets whatever the helper produced for the requested
                    // type.
                    translator.PushAny(L, helper.GetObject(objectType, settingName));
                    return 1;
                }

                // Assignable<object> accepts nearly any Lua value in slot 4, so in practice this
                // branch is selected by the argument count and the first two checks.
                if (argCount == 4 && translator.Assignable<Type>(L, 2) && IsStringOrNil(L, 3) && translator.Assignable<object>(L, 4))
                {
                    Type objectType = (Type)translator.GetObject(L, 2, typeof(Type));
                    string settingName = LuaAPI.lua_tostring(L, 3);
                    // The default is fetched as plain object, so any conversion to the requested
                    // type is left to the helper's GetObject.
                    object defaultObj = translator.GetObject(L, 4, typeof(object));
                    translator.PushAny(L, helper.GetObject(objectType, settingName, defaultObj));
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }

            return LuaAPI.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.SettingHelperBase.GetObject!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_SetObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SettingHelperBase helper = GetSelf(translator, L);

                string settingName = LuaAPI.lua_tostring(L, 2);
                // The value is converted to a plain object with no type check, so the helper
                // receives whatever C# form the translator gives the Lua value in slot 3.
                object obj = translator.GetObject(L, 3, typeof(object));
                helper.SetObject(settingName, obj);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
