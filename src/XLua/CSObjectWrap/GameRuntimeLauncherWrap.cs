/*
 * Exposes Game.Runtime.Launcher to Lua scripts through xLua. __Register binds five instance
 * methods, three property getters, three property setters and a constructor to static callbacks
 * for one Lua state. Each callback finds the ObjectTranslator for the calling state, takes the
 * Launcher from stack slot 1, does one member access or call, and pushes any result back. Any C#
 * exception becomes a Lua error carrying the exception text, so Lua callers can trap it with
 * pcall.
 */
using System;
using UnityGameFramework.Runtime;
using BehaviorDesigner.Runtime;

namespace XLua.CSObjectWrap
{
    public class GameRuntimeLauncherWrap
    {
        public GameRuntimeLauncherWrap()
        {
        }

        /// <summary>
        /// Registration has two phases. The instance table (methods, getters, setters) is built
        /// between BeginObjectRegister and EndObjectRegister. The class table, which carries the
        /// constructor, is built between BeginClassRegister and EndClassRegister.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.Launcher);
            // The 5, 3 and 3 equal the METHOD_IDX, GETTER_IDX and SETTER_IDX registrations that
            // follow; keep them in step when a member is added or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 3, 3, -1);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnAwake", _m_OnAwake);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEnd", _m_OnEnd);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnReset", _m_OnReset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStart", _m_OnStart);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnUpdate", _m_OnUpdate);
            // Each property name is registered under GETTER_IDX here and again under SETTER_IDX
            // below, so Lua reads and assigns Type, CastPoint and Parameters as plain fields.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Type", _g_get_Type);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CastPoint", _g_get_CastPoint);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Parameters", _g_get_Parameters);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Type", _s_set_Type);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CastPoint", _s_set_CastPoint);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Parameters", _s_set_Parameters);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

			// __CreateInstance is the constructor Lua reaches by calling the class table. No
			// static fields or accessors are registered, hence nothing before EndClassRegister.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Calling the class with no arguments leaves exactly one value on the stack. Any
                // extra argument skips this branch and reaches the invalid-arguments error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.Launcher gen_ret = new Game.Runtime.Launcher();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // luaL_error raises a Lua error and does not return normally; the return only
                // satisfies the int signature. The message holds the full exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.Launcher constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnAwake(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the receiver, the object before the colon in launcher:OnAwake(). If
                // slot 1 holds a C# object of another type, the cast throws and the catch reports
                // it as a Lua error.
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
            
            
            
                    gen_to_be_invoked.OnAwake(  );
                    
                    
                    
                    // OnAwake is void, so nothing is pushed and zero results are reported to Lua.
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnEnd(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
            
            
            
                    // OnEnd, OnReset and OnStart follow the same shape as OnAwake. None reads
                    // arguments beyond the receiver, so extra Lua arguments are ignored.
                    gen_to_be_invoked.OnEnd(  );
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnReset(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
            
            
            
                    gen_to_be_invoked.OnReset(  );
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnStart(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
            
            
            
                    gen_to_be_invoked.OnStart(  );
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnUpdate(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
            
            
            
                    // OnUpdate is the only wrapped method with a result. The TaskStatus enum value
                    // goes through translator.Push, and returning 1 tells Lua that one value was
                    // pushed.
                    BehaviorDesigner.Runtime.Tasks.TaskStatus gen_ret = gen_to_be_invoked.OnUpdate(  );
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                
        } catch(System.Exception gen_e) {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Type(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                // Getters read the property from the receiver in slot 1 and push its current
                // value. On an exception the catch raises the error before the final return.
                translator.Push(L, gen_to_be_invoked.Type);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached only when no exception was thrown, with the pushed value on top of the
            // stack.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CastPoint(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CastPoint);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Parameters(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Parameters);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_Type(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                // Setters take the new value from slot 2: in launcher.Type = v, slot 1 is launcher
                // and slot 2 is v. If the converted value is not a SharedString, the cast throws
                // and the catch turns it into a Lua error.
                gen_to_be_invoked.Type = (BehaviorDesigner.Runtime.SharedString)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedString));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing, so they return 0.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_CastPoint(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                // Same pattern as the Type setter, with SharedGameObject as the requested type.
                gen_to_be_invoked.CastPoint = (BehaviorDesigner.Runtime.SharedGameObject)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedGameObject));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_Parameters(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.Launcher gen_to_be_invoked = (Game.Runtime.Launcher)translator.FastGetCSObj(L, 1);
                // The requested type is the array type SharedNamedVariable[] itself. The
                // assignment replaces the whole array reference rather than individual elements.
                gen_to_be_invoked.Parameters = (BehaviorDesigner.Runtime.SharedNamedVariable[])translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedNamedVariable[]));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
