/*
 * Exposes Game.Runtime.BoxRangeCheck to Lua through xLua. __Register fills the per-object table
 * with the GetEnterEntityList method and a getter and setter for enterEntityList, then makes the
 * class callable as a constructor through __CreateInstance. Each callback finds the translator for
 * the Lua state, reads its target object from stack slot 1, and returns the number of values it
 * pushed. Any C# exception is caught and raised as a Lua error.
 */
using System;
using System.Collections.Generic;
using XLua;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class GameRuntimeBoxRangeCheckWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.BoxRangeCheck);
            // After the leading 0, the three 1s are the method, getter and setter counts. They
            // match the single RegisterFunc call of each kind below, so keep them in step when
            // members are added or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 1, 1, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetEnterEntityList", _m_GetEnterEntityList);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "enterEntityList", _g_get_enterEntityList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enterEntityList", _s_set_enterEntityList);
            
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // __CreateInstance becomes the class table's constructor, so Lua creates a
            // BoxRangeCheck by calling the class.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack of exactly one value, which is what a call with no constructor
                // arguments leaves, creates an object. Any other count skips this branch and
                // reaches the invalid-arguments error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.BoxRangeCheck gen_ret = new Game.Runtime.BoxRangeCheck();
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Turns the C# exception into a Lua error that carries its text, so the failure
                // reaches the Lua caller as a Lua error.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.BoxRangeCheck constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetEnterEntityList(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the object the method is called on. If it is not a BoxRangeCheck,
                // the cast or the call throws and the catch reports it.
                Game.Runtime.BoxRangeCheck gen_to_be_invoked = (Game.Runtime.BoxRangeCheck)translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        int[] gen_ret = gen_to_be_invoked.GetEnterEntityList(  );
                        translator.Push(L, gen_ret);
                        
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enterEntityList(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BoxRangeCheck gen_to_be_invoked = (Game.Runtime.BoxRangeCheck)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.enterEntityList);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_enterEntityList(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BoxRangeCheck gen_to_be_invoked = (Game.Runtime.BoxRangeCheck)translator.FastGetCSObj(L, 1);
                // The new value sits in slot 2, after the object. The translator converts it and
                // it is cast to List<int>; a failed cast is reported as a Lua error.
                gen_to_be_invoked.enterEntityList = (System.Collections.Generic.List<int>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<int>));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
