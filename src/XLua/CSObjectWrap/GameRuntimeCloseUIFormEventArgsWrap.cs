/*
 * Exposes Game.Runtime.CloseUIFormEventArgs to Lua. __Register first builds the per-object table
 * with two methods and five read-only properties, then builds the class table with a constructor
 * and the EventId value. Each callback finds the ObjectTranslator bound to the Lua state, reads
 * its arguments from fixed stack slots, calls the C# member and pushes any result. It returns how
 * many values it left for Lua. Any C# exception is caught and raised as a Lua error carrying the
 * exception text. __Register must run on a state before Lua can reach these members.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    /// <summary>
    /// Game.Runtime.CloseUIFormEventArgs 的 XLua 绑定包装类。
    /// </summary>
    public class GameRuntimeCloseUIFormEventArgsWrap
    {
        /// <param name="L">Lua 虚拟机指针</param>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.CloseUIFormEventArgs);
            // The numbers after translator are the metamethod, method, getter and setter counts
            // (0, 2, 5, 0) and should stay in step with the RegisterFunc calls below; no setters
            // are registered, so Lua cannot assign any of the five properties through this
            // wrapper.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 5, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", _m_Clear);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Fill", _m_Fill);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SerialId", _g_get_SerialId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GroupName", _g_get_GroupName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "UIAssetName", _g_get_UIAssetName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "UserData", _g_get_UserData);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The class table gets __CreateInstance as its constructor; the 2 sizes its field
            // table and should change if class-level registrations are added or removed.
            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
            // EventId is read once, here, and stored as a plain value in the class table, so Lua
            // sees the value it had when __Register ran.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "EventId", Game.Runtime.CloseUIFormEventArgs.EventId);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A constructor call from Lua leaves one stack slot, the class table itself, so
                // exactly one value means no arguments were given; any extra argument skips this
                // branch and reaches the invalid-arguments error below.
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.CloseUIFormEventArgs gen_ret = new Game.Runtime.CloseUIFormEventArgs();
                    translator.Push(L, gen_ret);
                                        
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // String concatenation calls the exception's ToString, so the Lua error message
                // includes its type, message and stack trace.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.CloseUIFormEventArgs constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Clear(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the receiver because Lua calls methods as obj:Clear(); a receiver
                // of another C# type makes the cast throw, which the catch reports as a Lua error.
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        
                        gen_to_be_invoked.Clear(  );
                        
                        
                                                
                        // Clear produces nothing, so zero results are returned to Lua.
                        return 0;
                        
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Fill(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                
                    
                    {
                        // Arguments start at slot 2, after the receiver, in Fill's own parameter
                        // order: asset name, serial id, group name, user data. No type checks are
                        // made here, so a call must look like args:Fill(name, 7, group, data).
                        string _uiAssetName = LuaAPI.lua_tostring(L, 2);
                        int _serialId = LuaAPI.xlua_tointeger(L, 3);
                        string _groupName = LuaAPI.lua_tostring(L, 4);
                        // User data is fetched as plain object, so any Lua value the translator
                        // can convert is accepted.
                        object _userData = translator.GetObject(L, 5, typeof(object));
                        
                        // The object Fill returns is pushed back as the single result, letting Lua
                        // chain the call or keep it.
                        Game.Runtime.CloseUIFormEventArgs gen_ret = gen_to_be_invoked.Fill( _uiAssetName, _serialId, _groupName, _userData );
                        translator.Push(L, gen_ret);
                            
                        
                        
                        
                        return 1;
                    }
                    
                
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Id(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                // Id is pushed as a Lua integer, and that one value is the getter's result.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Id);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_SerialId(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.SerialId);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_GroupName(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                // GroupName and UIAssetName go through lua_pushstring, so Lua receives them as
                // strings.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.GroupName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_UIAssetName(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.UIAssetName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_UserData(System.IntPtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.CloseUIFormEventArgs gen_to_be_invoked = (Game.Runtime.CloseUIFormEventArgs)translator.FastGetCSObj(L, 1);
                // UserData is typed object, so PushAny picks how to push it from the value's
                // runtime type.
                translator.PushAny(L, gen_to_be_invoked.UserData);
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
    }
}
