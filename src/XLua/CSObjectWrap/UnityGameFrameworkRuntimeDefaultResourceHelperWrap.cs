/*
 * Exposes DefaultResourceHelper to Lua through xLua, using the same structure as the other
 * generated wrappers. __Register attaches three instance methods: byte loading, scene unloading
 * and releasing an object. It also registers a constructor that takes no arguments. Each method
 * callback takes the helper from slot 1 and converts the remaining slots to the parameter types
 * the helper expects. Lua functions become C# delegates, and other values are fetched as objects.
 * C# exceptions thrown inside a call become Lua errors, and every method returns zero results to
 * Lua.
 */
using System;
using XLua;
using UnityGameFramework.Runtime;

namespace XLua.CSObjectWrap
{
    public class UnityGameFrameworkRuntimeDefaultResourceHelperWrap 
    {
        public UnityGameFrameworkRuntimeDefaultResourceHelperWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(UnityGameFramework.Runtime.DefaultResourceHelper);
            // The method count of 3 matches the three RegisterFunc calls below. With no getters or
            // setters registered, Lua reaches the helper only through these methods.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadBytes", _m_LoadBytes);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnloadScene", _m_UnloadScene);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Release", _m_Release);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the class table is on the stack, so the call succeeds only when Lua passes
                // no arguments. Any argument makes the count differ from 1 and falls through to
                // the invalid-arguments error.
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                	UnityGameFramework.Runtime.DefaultResourceHelper helper = new UnityGameFramework.Runtime.DefaultResourceHelper();
                    translator.Push(L, helper);
                    return 1;
                }
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityGameFramework.Runtime.DefaultResourceHelper constructor!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_LoadBytes(System.IntPtr L)
		{
			try
			{
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.DefaultResourceHelper helper = (UnityGameFramework.Runtime.DefaultResourceHelper)translator.FastGetCSObj(L, 1);
                System.String fileUri = LuaDLL.Lua.lua_tostring(L, 2);
                // Slot 3 must be something the translator can turn into a LoadBytesCallback,
                // normally a Lua function. The helper later invokes that delegate with the loaded
                // data.
                GameFramework.Resource.LoadBytesCallback callback = translator.GetDelegate<GameFramework.Resource.LoadBytesCallback>(L, 3);
                helper.LoadBytes(fileUri, callback);
                return 0;
            }
			catch (System.Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_UnloadScene(System.IntPtr L)
		{
			try
			{
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.DefaultResourceHelper helper = (UnityGameFramework.Runtime.DefaultResourceHelper)translator.FastGetCSObj(L, 1);
                System.String sceneAssetName = LuaDLL.Lua.lua_tostring(L, 2);
                // The callbacks object in slot 3 is cast directly. A value of another type throws,
                // and the catch converts that into a Lua error.
                GameFramework.Resource.UnloadSceneCallbacks callbacks = (GameFramework.Resource.UnloadSceneCallbacks)translator.GetObject(L, 3, typeof(GameFramework.Resource.UnloadSceneCallbacks));
                // userData is fetched as a plain object, so any Lua value is accepted and passed
                // through to UnloadScene unchanged in kind.
                System.Object userData = translator.GetObject(L, 4, typeof(System.Object));
                helper.UnloadScene(sceneAssetName, callbacks, userData);
                return 0;
            }
			catch (System.Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_Release(System.IntPtr L)
		{
			try
			{
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.DefaultResourceHelper helper = (UnityGameFramework.Runtime.DefaultResourceHelper)translator.FastGetCSObj(L, 1);
                // The object to release is read as a plain object, so the translator does no type
                // check here. Any further checking happens inside the helper's Release.
                System.Object objectToRelease = translator.GetObject(L, 2, typeof(System.Object));
                helper.Release(objectToRelease);
                return 0;
            }
			catch (System.Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
        }
    }
}
