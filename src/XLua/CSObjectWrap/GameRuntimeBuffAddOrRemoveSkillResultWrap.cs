/*
 * Gives Lua read and write access to the five fields of Game.Runtime.BuffAddOrRemoveSkillResult:
 * Type, action, effect, childName and removeIDs, with no methods exposed. __Register installs one
 * getter and one setter per field and makes the class callable as a zero-argument constructor.
 * Each getter reads the object from stack slot 1 and pushes one value. Each setter reads the
 * object from slot 1 and the new value from slot 2, and pushes nothing. Type crosses as a Lua
 * integer, action and childName as Lua strings, and effect and removeIDs as objects passed through
 * the translator.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class GameRuntimeBuffAddOrRemoveSkillResultWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.BuffAddOrRemoveSkillResult);
            // Zero methods, then five getters and five setters, matching the ten RegisterFunc
            // calls below; keep these counts in step with them.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 5, 5, -1);
            
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Type", _g_get_Type);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "action", _g_get_action);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "effect", _g_get_effect);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "childName", _g_get_childName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "removeIDs", _g_get_removeIDs);
            
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Type", _s_set_Type);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "action", _s_set_action);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "effect", _s_set_effect);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "childName", _s_set_childName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "removeIDs", _s_set_removeIDs);
            
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The class table gets __CreateInstance as its constructor, with no static getters or
            // setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
            
			
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack of exactly one value, which is what a call with no constructor
                // arguments leaves, creates an object. Passing arguments falls through to the
                // error after the try block.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    Game.Runtime.BuffAddOrRemoveSkillResult gen_ret = new Game.Runtime.BuffAddOrRemoveSkillResult();
                    translator.Push(L, gen_ret);
                        
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Raises the C# exception text as a Lua error, so the Lua caller sees the failure
                // as a Lua error.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the stack-count check fails, so a caller that passes arguments
            // gets this message instead of an object.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.BuffAddOrRemoveSkillResult constructor!");
            
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Type(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The cast throws if slot 1 is not a BuffAddOrRemoveSkillResult, and the catch
                // turns that into a Lua error; the same holds for every accessor below.
                Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // Type is an int and is pushed as a Lua integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Type);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_action(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // action is pushed with lua_pushstring, so Lua sees it as a Lua string.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.action);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_effect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // effect is an EntityData object, so it goes through the translator rather than a
                // primitive push.
                translator.Push(L, gen_to_be_invoked.effect);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_childName(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.childName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_removeIDs(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // removeIDs is an int array and, like effect, is pushed through the translator.
                translator.Push(L, gen_to_be_invoked.removeIDs);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_Type(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Setters take the object from slot 1 and the value being assigned from slot 2.
				Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // The Lua value is read as an int; a value outside the int
                // range does not fit in Type.
                gen_to_be_invoked.Type = LuaDLL.Lua.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_action(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // Slot 2 is read with lua_tostring, the same conversion the childName setter uses,
                // so both string fields take Lua values the same way.
                gen_to_be_invoked.action = LuaDLL.Lua.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_effect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // The translator converts slot 2 toward EntityData. If the result is of another
                // type, the cast throws and is reported as a Lua error.
                gen_to_be_invoked.effect = (Game.Runtime.EntityData)translator.GetObject(L, 2, typeof(Game.Runtime.EntityData));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_childName(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.childName = LuaDLL.Lua.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_removeIDs(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Game.Runtime.BuffAddOrRemoveSkillResult gen_to_be_invoked = (Game.Runtime.BuffAddOrRemoveSkillResult)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted to int[] by the translator; a result of another type makes
                // the cast throw, and that is reported as a Lua error.
                gen_to_be_invoked.removeIDs = (int[])translator.GetObject(L, 2, typeof(int[]));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters return 0 because they leave no results on the Lua stack.
            return 0;
        }
        
		
		
		
		
    }
}
