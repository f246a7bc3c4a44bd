/*
 * Lets Lua create and inspect Game.Runtime.LoadBehaviorAllCompleteEventArgs objects through xLua.
 * __Register binds Clear and Fill plus getters for Id and Progress on instances, and places
 * EventId on the class table. Each callback fetches the receiver from stack slot 1 through the
 * state's ObjectTranslator and turns C# exceptions into Lua errors.
 */
using System;
using GameFramework;

namespace XLua.CSObjectWrap
{
    public class GameRuntimeLoadBehaviorAllCompleteEventArgsWrap
    {
        public GameRuntimeLoadBehaviorAllCompleteEventArgsWrap()
        {
        }

        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.LoadBehaviorAllCompleteEventArgs);
            // The counts of 2 methods, 2 getters and 0 setters match the registrations below. No
            // setter is registered for Id or Progress.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 2, 0, -1);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", _m_Clear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Fill", _m_Fill);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Progress", _g_get_Progress);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// The class-field count is 2 here against 1 in the Launcher wrap, matching the one
			// extra RegisterObject call for EventId.
			Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			// EventId is read from the C# class during registration and exposed as a class-level
			// field, so Lua reaches it without an instance.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "EventId", Game.Runtime.LoadBehaviorAllCompleteEventArgs.EventId);
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only the argument-free form is accepted: a stack size of 1 means just the class
                // itself was passed.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_ret = new Game.Runtime.LoadBehaviorAllCompleteEventArgs();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.LoadBehaviorAllCompleteEventArgs constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Clear(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorAllCompleteEventArgs)translator.FastGetCSObj(L, 1);
            
            
            
                    // Clear takes no arguments and pushes nothing, hence the 0.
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
                Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorAllCompleteEventArgs)translator.FastGetCSObj(L, 1);
            
            
            
                    // This Fill takes no arguments. The object it returns is pushed as the single
                    // result.
                    Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_ret = gen_to_be_invoked.Fill(  );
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
                Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorAllCompleteEventArgs)translator.FastGetCSObj(L, 1);
                // xlua_pushinteger makes Lua receive Id as an integer rather than a float.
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
                Game.Runtime.LoadBehaviorAllCompleteEventArgs gen_to_be_invoked = (Game.Runtime.LoadBehaviorAllCompleteEventArgs)translator.FastGetCSObj(L, 1);
                // Progress is pushed the same way, as a Lua integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Progress);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
    }
}
