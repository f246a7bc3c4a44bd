/*
 * Exposes the FairyGUI.IHitTest interface to Lua under xLua. __Register attaches SetEnabled and
 * HitTest as instance methods and installs a constructor that always raises an error. Each
 * callback reads its receiver from Lua stack slot 1 and its arguments from the slots after it. Any
 * C# exception is turned into a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class FairyGUIIHitTestWrap 
    {
        
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(FairyGUI.IHitTest);
			// The 2 here is the number of instance methods registered just below, so keep it in
			// step with the RegisterFunc calls.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);
			
			
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetEnabled", _m_SetEnabled);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HitTest", _m_HitTest);
			
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // __CreateInstance is passed as the constructor, so calling the type from Lua lands in
		    // the error below.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
			// An interface has no constructor, so any attempt to construct it from Lua raises a
			// Lua error instead of returning an object.
			return LuaAPI.luaL_error(L, "FairyGUI.IHitTest does not have a constructor!");
        }
        
		
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetEnabled(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                FairyGUI.IHitTest gen_to_be_invoked = (FairyGUI.IHitTest)translator.FastGetCSObj(L, 1);
            
                
                // lua_toboolean follows Lua truth rules: only nil and false give false, so 0 or an
                // empty string enable it.
                bool _bSet = LuaAPI.lua_toboolean(L, 2);
                
                gen_to_be_invoked.SetEnabled( _bSet );
                
                
                
                // SetEnabled returns nothing to Lua.
                return 0;
            } catch(System.Exception gen_e) {
                // The exception text becomes the Lua error message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HitTest(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                FairyGUI.IHitTest gen_to_be_invoked = (FairyGUI.IHitTest)translator.FastGetCSObj(L, 1);
            
                
                FairyGUI.Container _contentArea = (FairyGUI.Container)translator.GetObject(L, 2, typeof(FairyGUI.Container));
                // The point is read from slot 3 and passed by ref, because HitTest may adjust it.
                UnityEngine.Vector2 _localPoint;translator.Get(L, 3, out _localPoint);
                
                var gen_ret = gen_to_be_invoked.HitTest( _contentArea, ref _localPoint );
                LuaAPI.lua_pushboolean(L, gen_ret);
                    
                // Lua gets two results: the boolean first, then the possibly changed point. The
                // point is also written back into argument slot 3.
                translator.PushUnityEngineVector2(L, _localPoint);
                translator.UpdateUnityEngineVector2(L, 3, _localPoint);
                        
                
                
                
                return 2;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
