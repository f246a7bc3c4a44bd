/*
 * Lets Lua create and inspect Game.Runtime.LoadBehaviorCompleteEventArgs objects through xLua.
 * Unlike the all-complete variant, Fill takes two integers and a MaxProgress getter is added.
 * __Register binds Clear, Fill and the Id, Progress and MaxProgress getters on instances, and
 * places EventId on the class table. Every callback resolves the state's ObjectTranslator, reads
 * the receiver from slot 1 and reports C# exceptions as Lua errors.
 */
using System;
using GameFramework;

namespace XLua.CSObjectWrap
{
    public class GameRuntimeLoadBehaviorCompleteEventArgsWrap
    {
        public GameRuntimeLoadBehaviorCompleteEventArgsWrap()
        {
        }

        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.LoadBehaviorCompleteEventArgs);
            // The counts of 2 methods, 3 getters and 0 setters match the registrations below.
            // Adding MaxProgress is why the getter count is one higher than in the all-complete
            // wrap.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 3, 0, -1);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", _m_Clear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Fill", _m_Fill);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Progress", _g_get_Progress);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MaxProgress", _g_get_MaxProgress);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// The class-field count of 2 covers the single RegisterObject for EventId, the same
			// layout as the all-complete wrap.
			Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "EventId", Game.Runtime.LoadBehaviorCompleteEventArgs.EventId);
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The constructor accepts no arguments. Any extra value on the stack falls through
                // to the invalid-arguments error.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.LoadBehaviorCompleteEventArgs gen_ret = new Game.Runtime.LoadBehaviorCompleteEventArgs();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.LoadBehaviorCompleteEventArgs constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Clear(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorCompleteEventArgs)translator.FastGetCSObj(L, 1);
            
            
            
                    // Clear is void, so zero results are returned.
                    gen_to_be_invoked.Clear(  );
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Fill(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorCompleteEventArgs)translator.FastGetCSObj(L, 1);
            
            
                // The arguments come from slots 2 and 3, after the receiver. For example,
                // args:Fill(3, 10) leaves self, 3 and 10 on the stack, giving _progress 3 and
                // _maxProgress 10. This wrapper does no argument-count check, and nothing here
                // compares progress against maxProgress.
                int _progress = LuaDLL.Lua.xlua_tointeger(L, 2);
                int _maxProgress = LuaDLL.Lua.xlua_tointeger(L, 3);
                
                    // The object Fill returns is pushed as the one result.
                    Game.Runtime.LoadBehaviorCompleteEventArgs gen_ret = gen_to_be_invoked.Fill( _progress, _maxProgress );
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Id(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorCompleteEventArgs)translator.FastGetCSObj(L, 1);
                // Id is pushed with xlua_pushinteger, so Lua sees an integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Id);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Progress(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorCompleteEventArgs)translator.FastGetCSObj(L, 1);
                // Progress holds whatever the last Fill stored, as far as Fill sets it, and is
                // pushed as an integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Progress);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MaxProgress(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorCompleteEventArgs)translator.FastGetCSObj(L, 1);
                // MaxProgress is pushed the same way and pairs with the second Fill argument.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.MaxProgress);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
    }
}
