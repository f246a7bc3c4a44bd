/*
 * Exposes SoundGroupHelperBase to Lua through xLua. __Register builds an object table with an
 * AudioMixerGroup getter and setter, and a class table whose constructor raises a Lua error. Each
 * callback finds the translator for the Lua state, reads self from stack slot 1, and turns any C#
 * exception into a Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using UnityEngine.Audio;
    using UnityEngine;
    using UnityGameFramework.Runtime;

    public class UnityGameFrameworkRuntimeSoundGroupHelperBaseWrap 
    {
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(UnityGameFramework.Runtime.SoundGroupHelperBase);
			// The trailing counts reserve room for zero metamethods, zero methods, one getter and
			// one setter. They must match the RegisterFunc calls below, so wrapping another member
			// means changing them too.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 1, -1);
            
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AudioMixerGroup", _g_get_AudioMixerGroup);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AudioMixerGroup", _s_set_AudioMixerGroup);
			
            Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // __CreateInstance is installed as the creator, so calling the type from Lua reaches
            // its error instead of building an instance.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			return LuaDLL.Lua.luaL_error(L, "UnityGameFramework.Runtime.SoundGroupHelperBase does not have a constructor!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_AudioMixerGroup(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the userdata being indexed. If it is another type, the cast throws
                // and the catch reports it to Lua.
                UnityGameFramework.Runtime.SoundGroupHelperBase gen_to_be_invoked = (UnityGameFramework.Runtime.SoundGroupHelperBase)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.AudioMixerGroup);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // One result goes back to Lua: the pushed mixer group.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_AudioMixerGroup(IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityGameFramework.Runtime.SoundGroupHelperBase gen_to_be_invoked = (UnityGameFramework.Runtime.SoundGroupHelperBase)translator.FastGetCSObj(L, 1);
                // Slot 2 holds the assigned value, which GetObject converts to AudioMixerGroup
                // before the property is set.
                gen_to_be_invoked.AudioMixerGroup = (UnityEngine.Audio.AudioMixerGroup)translator.GetObject(L, 2, typeof(UnityEngine.Audio.AudioMixerGroup));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // A setter leaves nothing for Lua, so it reports zero results.
            return 0;
        }
    }
}
