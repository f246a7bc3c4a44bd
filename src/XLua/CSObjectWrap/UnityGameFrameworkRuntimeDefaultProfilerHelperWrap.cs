/*
 * Exposes DefaultProfilerHelper to Lua through xLua. __Register builds the object metatable with
 * the two sampling methods and a class table whose constructor is __CreateInstance. Each callback
 * finds the ObjectTranslator for the calling Lua state, reads its arguments from fixed stack slots
 * and forwards the call to the helper. A C# exception thrown inside a call is turned into a Lua
 * error.
 */
using System;
using XLua;
using UnityGameFramework.Runtime;

namespace XLua.CSObjectWrap
{
    public class UnityGameFrameworkRuntimeDefaultProfilerHelperWrap 
    {
        public UnityGameFrameworkRuntimeDefaultProfilerHelperWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UnityGameFramework.Runtime.DefaultProfilerHelper);
            // The method count of 2 passed here matches the two RegisterFunc calls that follow,
            // and the zero counts add no metamethods, getters or setters.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginSample", _m_BeginSample);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "EndSample", _m_EndSample);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The class side gets only the constructor callback, with no static getters or
            // setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A stack of two values is accepted only if slot 2 converts to Thread. Slot 1
                // holds the class table the constructor was called on, so Lua supplies exactly one
                // argument. Any other count or type skips this block and reaches the
                // invalid-arguments error.
                if (LuaDLL.Lua.lua_gettop(L) == 2 && translator.Assignable<System.Threading.Thread>(L, 2))
                {
                    System.Threading.Thread thread = (System.Threading.Thread)translator.GetObject(L, 2, typeof(System.Threading.Thread));
                    UnityGameFramework.Runtime.DefaultProfilerHelper helper = new UnityGameFramework.Runtime.DefaultProfilerHelper(thread);
                    translator.Push(L, helper);
                    // The new helper is the single value returned to Lua.
                    return 1;
                }
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultProfilerHelper constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_BeginSample(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 is the receiver, as with Lua colon-call syntax. Passing some other object
                // there fails the cast, and the catch turns that into a Lua error.
                UnityGameFramework.Runtime.DefaultProfilerHelper helper = (UnityGameFramework.Runtime.DefaultProfilerHelper)translator.FastGetCSObj(L, 1);
                System.String name = LuaDLL.Lua.lua_tostring(L, 2);
                helper.BeginSample(name);
                // BeginSample returns nothing, so Lua gets zero results.
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_EndSample(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.DefaultProfilerHelper helper = (UnityGameFramework.Runtime.DefaultProfilerHelper)translator.FastGetCSObj(L, 1);
                // EndSample takes no arguments, so only the receiver in slot 1 is read.
                helper.EndSample();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
