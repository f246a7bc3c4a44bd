/*
 * Exposes Game.Runtime.CreateEntity to Lua through five lifecycle-style methods, two shared-list
 * fields that Lua can read and assign, and a parameterless constructor. Each callback finds the
 * translator for the state, takes the receiver from slot 1, invokes the member and pushes any
 * result. C# exceptions are reported as Lua errors. The wrapper imposes no order on OnAwake,
 * OnStart, OnUpdate, OnEnd and OnReset, so Lua can call them in any sequence and the calling
 * script must keep any order the task needs.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    
    public class GameRuntimeCreateEntityWrap
    {
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.CreateEntity);
            // Counts are 0 metamethods, 5 methods, 2 getters and 2 setters, matching the nine
            // RegisterFunc calls below; each field gets a getter and a setter under the same key,
            // so Lua reads and assigns it as an ordinary property.
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 2, 2, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnAwake", _m_OnAwake);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStart", _m_OnStart);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnUpdate", _m_OnUpdate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEnd", _m_OnEnd);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnReset", _m_OnReset);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EntityList", _g_get_EntityList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "returnEntityIDList", _g_get_returnEntityIDList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EntityList", _s_set_EntityList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "returnEntityIDList", _s_set_returnEntityIDList);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Only the constructor is attached to the class table here; the 1 sizes its field
            // table.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // One stack slot means the class table alone, i.e. a call with no arguments;
                // passing any argument leads to the invalid-arguments error below.
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.CreateEntity gen_ret = new Game.Runtime.CreateEntity();
                    translator.Push(L, gen_ret);
                                        
                    // The new instance is the single value returned to Lua.
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // The exception text, including its stack trace, becomes the Lua error message.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.CreateEntity constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnAwake(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The receiver at slot 1 is cast straight to CreateEntity; an object of another C#
                // type throws InvalidCastException, which the catch turns into a Lua error.
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        gen_to_be_invoked.OnAwake(  );
                        
                        
                                                
                        // OnAwake returns nothing, so no values are handed back to Lua.
                        return 0;
                        
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnStart(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        gen_to_be_invoked.OnStart(  );
                        
                        
                                                
                        return 0;
                        
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnUpdate(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        // OnUpdate is the only one of the five methods with a result: its
                        // BehaviorDesigner TaskStatus is pushed through the generic Push, and the
                        // call returns that one value.
                        BehaviorDesigner.Runtime.Tasks.TaskStatus gen_ret = gen_to_be_invoked.OnUpdate(  );
                        translator.Push(L, gen_ret);
                            
                        
                        
                        
                        return 1;
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnEnd(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        // OnEnd, like OnStart, is forwarded with no arguments and no result.
                        gen_to_be_invoked.OnEnd(  );
                        
                        
                                                
                        return 0;
                        
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnReset(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        // OnReset takes no arguments; any extra Lua arguments are ignored because
                        // only slot 1 is read.
                        gen_to_be_invoked.OnReset(  );
                        
                        
                                                
                        return 0;
                        
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EntityList(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                // Lua receives whatever SharedEntityDataList the field holds when the getter runs.
                translator.Push(L, gen_to_be_invoked.EntityList);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_returnEntityIDList(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                // Lua must use the exact key registered above, lower-case first letter included.
                translator.Push(L, gen_to_be_invoked.returnEntityIDList);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Lua's obj.EntityList = value reaches here with the object at slot 1 and the new value at
        /// slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_EntityList(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                // GetObject converts the slot 2 value to SharedEntityDataList, and the cast result
                // is stored in the field.
                gen_to_be_invoked.EntityList = (Game.Runtime.SharedEntityDataList)translator.GetObject(L, 2, typeof(Game.Runtime.SharedEntityDataList));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing, so they return zero results.
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_returnEntityIDList(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CreateEntity gen_to_be_invoked = (Game.Runtime.CreateEntity)translator.FastGetCSObj(L, 1);
                // The id list follows the same pattern: slot 2 is converted to BehaviorDesigner's
                // SharedIntList and stored in the field.
                gen_to_be_invoked.returnEntityIDList = (BehaviorDesigner.Runtime.SharedIntList)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedIntList));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
