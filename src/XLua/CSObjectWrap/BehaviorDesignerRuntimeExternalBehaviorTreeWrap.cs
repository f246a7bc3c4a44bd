/*
 * Exposes BehaviorDesigner's ExternalBehaviorTree to Lua with a constructor only. __Register
 * registers no instance methods, getters or setters. __CreateInstance builds a new
 * ExternalBehaviorTree when Lua calls the class with no arguments.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
namespace XLua.CSObjectWrap
{
    public class BehaviorDesignerRuntimeExternalBehaviorTreeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(BehaviorDesigner.Runtime.ExternalBehaviorTree);
			// All counts are zero because no instance members are registered for this type.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
			
            Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            Utils.EndClassRegister(type, L, translator);
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// As with BehaviorTree, a top of 1 means only the class table was passed, and any
				// extra argument leads to the error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					BehaviorDesigner.Runtime.ExternalBehaviorTree gen_ret = new BehaviorDesigner.Runtime.ExternalBehaviorTree();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			return LuaAPI.luaL_error(L, "invalid arguments to BehaviorDesigner.Runtime.ExternalBehaviorTree constructor!");
            
        }
        
		
        
		
        
		
        
		
		
		
		
    }
}
