/*
 * Exposes DefaultSettingHelper to Lua through xLua. __Register installs fifteen instance-method
 * callbacks and a constructor callback for the type, and each callback runs when Lua calls the
 * matching member. Every callback looks up the ObjectTranslator for the calling Lua state, reads
 * the helper from stack slot 1 and its arguments from the slots after it, calls the helper, and
 * returns how many values it pushed back. Getters pick a name-only or a name-plus-default overload
 * by argument count and Lua type, and raise a Lua error when neither matches. Setters and the
 * other calls convert their slots without checking them, and any C# exception becomes a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using UnityGameFramework.Runtime;
    using XLua;

    /// <summary>
    /// Holds no state: every member that does work is static and receives the Lua state as its only
    /// parameter.
    /// </summary>
    public class UnityGameFrameworkRuntimeDefaultSettingHelperWrap
    {
        /// <summary>
        /// Constructor callback handed to BeginClassRegister; it pushes one new helper and returns
        /// 1 so Lua receives exactly that value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack of exactly one slot is accepted, so a call from Lua that passes any
                // extra argument is rejected with an error instead of having the argument ignored.
                if (LuaDLL.Lua.lua_gettop(L) != 1)
                {
                    return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper constructor!");
                }
                DefaultSettingHelper helper = new DefaultSettingHelper();
                // Push wraps the new C# object as a Lua value so later method calls can find it
                // again through FastGetCSObj at slot 1.
                translator.Push(L, helper);
                return 1;
            }
            catch (Exception exception)
            {
                // Exception.ToString includes the type, message and stack trace, so the Lua error
                // text carries the full C# failure; every callback below ends with the same
                // handler.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        /// <summary>
        /// Public parameterless constructor; registration uses only the static members, so an
        /// instance is never needed.
        /// </summary>
        public UnityGameFrameworkRuntimeDefaultSettingHelperWrap()
        {
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetBool(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 is the receiver from a colon call; if it holds anything other than a
                // DefaultSettingHelper, the cast or the later call throws and the catch reports it
                // as a Lua error.
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                // The argument count includes the receiver, so 2 means name only and 3 means name
                // plus default.
                int argCount = LuaDLL.Lua.lua_gettop(L);
                // A nil name is accepted as well as a string; per the Lua C API lua_tostring
                // yields no string for nil, so the helper receives null.
                if (argCount == 2
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    bool gen_ret = helper.GetBool(settingName);
                    LuaDLL.Lua.lua_pushboolean(L, gen_ret);
                    return 1;
                }
                // The default must be a real Lua boolean: GetBool("x", nil) has three slots but
                // fails this test, and so does GetBool("x", 1), so both fall through to the error
                // below.
                if (argCount == 3
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TBOOLEAN)
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    bool defaultValue = LuaDLL.Lua.lua_toboolean(L, 3);
                    bool gen_ret = helper.GetBool(settingName, defaultValue);
                    LuaDLL.Lua.lua_pushboolean(L, gen_ret);
                    return 1;
                }
                // Reached when neither overload matched, for example a numeric name or a fourth
                // argument.
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper.GetBool!");
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetFloat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                int argCount = LuaDLL.Lua.lua_gettop(L);
                if (argCount == 2
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    float gen_ret = helper.GetFloat(settingName);
                    // The float result is widened to a Lua double on push; widening loses nothing,
                    // but the value keeps the float's rounding.
                    LuaDLL.Lua.lua_pushnumber(L, gen_ret);
                    return 1;
                }
                if (argCount == 3
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    // Lua numbers are doubles and are narrowed to float here, so a default of 0.1
                    // is passed as 0.100000001 and comes back to Lua as 0.10000000149011612.
                    float defaultValue = (float)LuaDLL.Lua.lua_tonumber(L, 3);
                    float gen_ret = helper.GetFloat(settingName, defaultValue);
                    LuaDLL.Lua.lua_pushnumber(L, gen_ret);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper.GetFloat!");
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetInt(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                int argCount = LuaDLL.Lua.lua_gettop(L);
                // Same overload selection as GetBool, with the result pushed through the xLua
                // integer push instead of as a boolean.
                if (argCount == 2
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    int gen_ret = helper.GetInt(settingName);
                    LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
                    return 1;
                }
                // The default only has to be a Lua number, so a fractional value passes this check
                // and is handed to xlua_tointeger to convert.
                if (argCount == 3
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    int defaultValue = LuaDLL.Lua.xlua_tointeger(L, 3);
                    int gen_ret = helper.GetInt(settingName, defaultValue);
                    LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper.GetInt!");
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                int argCount = LuaDLL.Lua.lua_gettop(L);
                // GetObject takes the target Type in slot 2 and the name in slot 3, so its counts
                // are one higher than the other getters: 3 for no default and 4 with one.
                if (argCount == 3
                    && (translator.Assignable<Type>(L, 2)
                    && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING)))
                {
                    // The Type comes from a Lua value that the translator considers assignable to
                    // System.Type, typically a pushed typeof value.
                    Type objectType = (Type)translator.GetObject(L, 2, typeof(Type));
                    string settingName = LuaDLL.Lua.lua_tostring(L, 3);
                    object gen_ret = helper.GetObject(objectType, settingName);
                    // PushAny chooses the Lua representation from the runtime type of the returned
                    // object, since its static type is only object.
                    translator.PushAny(L, gen_ret);
                    return 1;
                }
                if (argCount == 4
                    && (translator.Assignable<Type>(L, 2)
                    && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING)
                    && translator.Assignable<object>(L, 4)))
                {
                    Type objectType = (Type)translator.GetObject(L, 2, typeof(Type));
                    string settingName = LuaDLL.Lua.lua_tostring(L, 3);
                    // The default is fetched as a plain object and must already be of a form the
                    // helper can return for objectType; no conversion to objectType happens here.
                    object defaultObject = translator.GetObject(L, 4, typeof(object));
                    object gen_ret = helper.GetObject(objectType, settingName, defaultObject);
                    translator.PushAny(L, gen_ret);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper.GetObject!");
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetString(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                int argCount = LuaDLL.Lua.lua_gettop(L);
                if (argCount == 2
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    string gen_ret = helper.GetString(settingName);
                    // The string returned by the helper is pushed as it comes back, including when
                    // it is null.
                    LuaDLL.Lua.lua_pushstring(L, gen_ret);
                    return 1;
                }
                // Unlike the other getters, a nil default is also accepted here, so GetString("x",
                // nil) passes null to the helper as the default.
                if (argCount == 3
                    && (LuaDLL.Lua.lua_isnil(L, 2) || LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && (LuaDLL.Lua.lua_isnil(L, 3) || LuaDLL.Lua.lua_type(L, 3) == LuaTypes.LUA_TSTRING))
                {
                    string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                    string defaultValue = LuaDLL.Lua.lua_tostring(L, 3);
                    string gen_ret = helper.GetString(settingName, defaultValue);
                    LuaDLL.Lua.lua_pushstring(L, gen_ret);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultSettingHelper.GetString!");
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_HasSetting(IntPtr L)
        {
            try
            {
                // HasSetting, RemoveSetting, Load, Save and the setters do no count or type
                // checks: a missing or nil slot simply converts to that type's null or zero value.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                // A nil or missing name reaches HasSetting as null; a number in slot 2 is
                // converted to its string form by lua_tostring.
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                bool gen_ret = helper.HasSetting(settingName);
                LuaDLL.Lua.lua_pushboolean(L, gen_ret);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Load(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                // Load and Save report their bool result to Lua; the registration code doesn't tie
                // either call to any of the getters or setters.
                bool gen_ret = helper.Load();
                LuaDLL.Lua.lua_pushboolean(L, gen_ret);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        /// <summary>
        /// Called once per Lua state to build the type's Lua metadata; object registration must be
        /// bracketed by Begin/End before the class part is registered with the same pattern.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The 15 here equals the number of RegisterFunc calls that follow; adding or removing
            // a method means changing both.
            Utils.BeginObjectRegister(typeof(DefaultSettingHelper), L, translator, 0, 15, 0, 0);
            // Each name is the key Lua uses after a colon, for example helper:Load(), and maps to
            // the callback beside it.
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
            Utils.EndObjectRegister(typeof(DefaultSettingHelper), L, translator, null, null, null, null, null);
            // Registers __CreateInstance as the function Lua calls to construct a
            // DefaultSettingHelper from the class table.
            Utils.BeginClassRegister(typeof(DefaultSettingHelper), L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(typeof(DefaultSettingHelper), L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_RemoveAllSettings(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                helper.RemoveAllSettings();
                // Returning 0 tells Lua the call produced no values, so a Lua caller gets nothing
                // back.
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_RemoveSetting(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                // Like HasSetting, a nil name is passed on as null, and whatever the helper does
                // with it decides the outcome.
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                helper.RemoveSetting(settingName);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Save(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                // The bool result of Save is pushed as the single return value.
                bool gen_ret = helper.Save();
                LuaDLL.Lua.lua_pushboolean(L, gen_ret);
                return 1;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetBool(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                // lua_toboolean uses Lua truthiness: only nil and false give false, so
                // SetBool("x", 0) or SetBool("x", "no") stores true, and leaving the value out
                // stores false.
                bool boolValue = LuaDLL.Lua.lua_toboolean(L, 3);
                helper.SetBool(settingName, boolValue);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetFloat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                // lua_tonumber gives 0 for values it can't convert and parses numeric strings, so
                // SetFloat("x", "abc") stores 0 and SetFloat("x", "1.5") stores 1.5, narrowed to
                // float.
                float floatValue = (float)LuaDLL.Lua.lua_tonumber(L, 3);
                helper.SetFloat(settingName, floatValue);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetInt(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                // No type check precedes this conversion, so what is stored for a non-integer
                // value in slot 3 depends on xlua_tointeger.
                int intValue = LuaDLL.Lua.xlua_tointeger(L, 3);
                helper.SetInt(settingName, intValue);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                // The value is fetched as a plain object with no type check, so any Lua value the
                // translator can map, including nil, is stored as given.
                object objectValue = translator.GetObject(L, 3, typeof(object));
                helper.SetObject(settingName, objectValue);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetString(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DefaultSettingHelper helper = (DefaultSettingHelper)translator.FastGetCSObj(L, 1);
                string settingName = LuaDLL.Lua.lua_tostring(L, 2);
                // A nil or missing value is stored as a null string; a number in slot 3 is stored
                // as its string form.
                string stringValue = LuaDLL.Lua.lua_tostring(L, 3);
                helper.SetString(settingName, stringValue);
                return 0;
            }
            catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
    }
}
