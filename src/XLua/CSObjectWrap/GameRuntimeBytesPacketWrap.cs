/*
 * Exposes Game.Runtime.BytesPacket to Lua: a Clear method, a bytes field that can be read and
 * written, and an Id that Lua can only read, since only a getter is registered for it. __Register
 * fills the object table and makes the class callable as a zero-argument constructor. Callbacks
 * take the packet from stack slot 1, raise C# exceptions as Lua errors, and return the number of
 * values they pushed.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class GameRuntimeBytesPacketWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.BytesPacket);
            // One method, two getters (bytes and Id) and one setter (bytes), matching the
            // registrations below; keep these counts in step with them.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 2, 1, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Clear", _m_Clear);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "bytes", _g_get_bytes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "bytes", _s_set_bytes);
            
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack of exactly one value, which is what a call with no constructor
                // arguments leaves, creates a packet; any other count reaches the
                // invalid-arguments error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.BytesPacket gen_ret = new Game.Runtime.BytesPacket();
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Raises the caught C# exception as a Lua error that carries its text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.BytesPacket constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Clear(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BytesPacket gen_to_be_invoked = (Game.Runtime.BytesPacket)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    // Clear runs on the packet taken from slot 1; any further Lua arguments are
                    // not read.
                    gen_to_be_invoked.Clear(  );
                    
                    
                    
                    // Returns 0 because Clear pushes nothing back to Lua.
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_bytes(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BytesPacket gen_to_be_invoked = (Game.Runtime.BytesPacket)translator.FastGetCSObj(L, 1);
                // bytes is pushed with lua_pushstring, so Lua receives the packet data as a Lua
                // string. The setter reads it back with lua_tobytes.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.bytes);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Id(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BytesPacket gen_to_be_invoked = (Game.Runtime.BytesPacket)translator.FastGetCSObj(L, 1);
                // Id is pushed as a Lua integer. No setter is registered for Id.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Id);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_bytes(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BytesPacket gen_to_be_invoked = (Game.Runtime.BytesPacket)translator.FastGetCSObj(L, 1);
                // Slot 2 is read with lua_tobytes, taking the Lua value as raw bytes rather than
                // as text.
                gen_to_be_invoked.bytes = LuaDLL.Lua.lua_tobytes(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
