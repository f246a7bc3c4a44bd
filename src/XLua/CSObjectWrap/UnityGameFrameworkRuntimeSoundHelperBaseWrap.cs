/*
 * Exposes SoundHelperBase to Lua through xLua with one instance method, ReleaseSoundAsset, and a
 * class table whose constructor raises a Lua error. The method callback reads self from stack slot
 * 1 and the asset from slot 2, forwards the call, and converts any C# exception into a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using UnityEngine.Audio;
    using UnityEngine;
    using UnityGameFramework.Runtime;

    public class UnityGameFrameworkRuntimeSoundHelperBaseWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(UnityGameFramework.Runtime.SoundHelperBase);
			// These counts are zero metamethods, one method, no getters and no setters, which
			// matches the single RegisterFunc below.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReleaseSoundAsset", _m_ReleaseSoundAsset);
			
            Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			return LuaDLL.Lua.luaL_error(L, "UnityGameFramework.Runtime.SoundHelperBase does not have a constructor!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ReleaseSoundAsset(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SoundHelperBase gen_to_be_invoked = (UnityGameFramework.Runtime.SoundHelperBase)translator.FastGetCSObj(L, 1);
                
                // The asset is requested as plain object, so no type check happens here before it
                // is forwarded.
                object _soundAsset = translator.GetObject(L, 2, typeof(object));
                
				gen_to_be_invoked.ReleaseSoundAsset( _soundAsset );
				
				// The call has no return value, so zero results go back to Lua.
				return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
