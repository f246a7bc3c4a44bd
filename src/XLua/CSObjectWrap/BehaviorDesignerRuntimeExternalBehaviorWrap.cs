/*
 * Exposes `BehaviorDesigner.Runtime.ExternalBehavior` instances to Lua through XLua. `__Register`
 * fills the object metatable with ten methods, two property getters and one setter. It then
 * registers a class table whose creation callback only raises an error, so Lua can use existing
 * instances but not make new ones. Every callback follows the same path: it looks up the
 * `ObjectTranslator` for the Lua state and reads the target object from stack slot 1. It converts
 * any further arguments, calls the C# member, pushes a result when there is one, and returns how
 * many Lua values it pushed. Any C# exception thrown along the way is caught and turned into a Lua
 * error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class BehaviorDesignerRuntimeExternalBehaviorWrap
    {
        
        public BehaviorDesignerRuntimeExternalBehaviorWrap()
        {
        }
        
		public static void __Register(System.IntPtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(BehaviorDesigner.Runtime.ExternalBehavior);
			// The last three counts (10, 2, 1) match the method, getter and setter registrations
			// that follow, so they must change together when a member is added or removed.
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 2, 1);
			
			// Each name is the key Lua code uses after the colon, e.g. `obj:GetBehaviorSource()`,
			// and maps to the static callback of the same name below.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBehaviorSource", _m_GetBehaviorSource);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBehaviorSource", _m_SetBehaviorSource);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetObject", _m_GetObject);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetOwnerName", _m_GetOwnerName);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetVariable", _m_GetVariable);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariable", _m_SetVariable);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableValue", _m_SetVariableValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "FindTaskWithName", _m_FindTaskWithName);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "FindTasksWithName", _m_FindTasksWithName);
			
			// Getters and setters go into separate tables, so `BehaviorSource` can appear under
			// both with no clash, while `Initialized` has a getter only and stays read-only from
			// Lua.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "BehaviorSource", _g_get_BehaviorSource);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Initialized", _g_get_Initialized);
			
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "BehaviorSource", _s_set_BehaviorSource);
			
			// Closes the object registration opened by `BeginObjectRegister`; all method, getter
			// and setter registrations have to sit between these two calls.
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // The class side registers no static members beyond the creation callback.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            // Calling the type as a constructor from Lua always ends here and raises a Lua error
            // with this message.
            return LuaAPI.luaL_error(L, "BehaviorDesigner.Runtime.ExternalBehavior does not have a constructor!");
        }
        
		
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetBehaviorSource(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the receiver, as passed by a colon call. If that slot does not hold
                // an `ExternalBehavior`, the cast or the later call throws, and the catch below
                // reports it as a Lua error.
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                    BehaviorDesigner.Runtime.BehaviorSource gen_ret = gen_to_be_invoked.GetBehaviorSource(  );
                    // The returned `BehaviorSource` reaches Lua as a reference to the C# object,
                    // so changes made from Lua act on the same instance.
                    translator.Push(L, gen_ret);
                    
                    
                
                // The return value tells Lua how many results were pushed: one here.
                return 1;
            } catch(System.Exception gen_e) {
                // Concatenating the exception uses its `ToString`, so the Lua error message
                // carries the exception type, text and C# stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetBehaviorSource(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    // Argument 2 is converted by the translator to the requested type; a value
                    // that cannot be converted does not reach `SetBehaviorSource` as a valid
                    // source.
                    BehaviorDesigner.Runtime.BehaviorSource _source = (BehaviorDesigner.Runtime.BehaviorSource)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.BehaviorSource));
                    
                    gen_to_be_invoked.SetBehaviorSource( _source );
                    
                    
                
                
                
                // Zero results: the Lua call returns nothing.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetObject(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                    // The result is typed as `UnityEngine.Object` and pushed through the generic
                    // path, so Lua sees whatever runtime type the object has.
                    UnityEngine.Object gen_ret = gen_to_be_invoked.GetObject(  );
                    translator.Push(L, gen_ret);
                    
                    
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetOwnerName(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                    string gen_ret = gen_to_be_invoked.GetOwnerName(  );
                    // The owner name is pushed as a plain Lua string rather than a wrapped object.
                    LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Init(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                    // `Init` returns nothing, so only a zero result count follows.
                    gen_to_be_invoked.Init(  );
                    
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetVariable(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    // `lua_tostring` turns a Lua number in slot 2 into its string form, e.g. 5
                    // becomes "5"; other values that are not strings come back as null and are
                    // passed on as the name.
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    BehaviorDesigner.Runtime.SharedVariable gen_ret = gen_to_be_invoked.GetVariable( _name );
                    // The `SharedVariable` found by name is pushed as a C# object reference; this
                    // wrapper adds no handling for a lookup that finds nothing.
                    translator.Push(L, gen_ret);
                    
                    
                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetVariable(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Argument order from Lua is `obj:SetVariable(name, variable)`: slot 2 is the
                    // name and slot 3 the `SharedVariable`.
                    BehaviorDesigner.Runtime.SharedVariable _item = (BehaviorDesigner.Runtime.SharedVariable)translator.GetObject(L, 3, typeof(BehaviorDesigner.Runtime.SharedVariable));
                    
                    gen_to_be_invoked.SetVariable( _name, _item );
                    
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetVariableValue(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // The target type is `object`, so any Lua value is accepted here and converted
                    // by the translator's default rules before `SetVariableValue` receives it.
                    object _value = translator.GetObject(L, 3, typeof(object));
                    
                    // Which variable is changed, and how the value is applied to it, is decided
                    // entirely by `SetVariableValue`; this wrapper only forwards name and value.
                    gen_to_be_invoked.SetVariableValue( _name, _value );
                    
                    
                    
                    
                    return 0;
                
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_FindTaskWithName(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    // Returns a single `Task` for the given name, while `FindTasksWithName` below
                    // returns a list for the same kind of lookup.
                    BehaviorDesigner.Runtime.Tasks.Task gen_ret = gen_to_be_invoked.FindTaskWithName( _name );
                    translator.Push(L, gen_ret);
                    
                    
                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_FindTasksWithName(System.IntPtr L)
        {
            try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
                
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    // The `List` is pushed as one C# object rather than copied into a Lua table,
                    // so Lua code reaches its elements through the list's own members.
                    System.Collections.Generic.List<BehaviorDesigner.Runtime.Tasks.Task> gen_ret = gen_to_be_invoked.FindTasksWithName( _name );
                    translator.Push(L, gen_ret);
                    
                    
                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BehaviorSource(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
            
                // Property getters return their count after the `try` block; only the catch path
                // returns early, with the Lua error.
                translator.Push(L, gen_to_be_invoked.BehaviorSource);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Initialized(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
            
                // The flag is pushed as a native Lua boolean, so Lua can test it directly in a
                // condition.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.Initialized);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_BehaviorSource(System.IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Setter callbacks also take the receiver from slot 1 and the assigned value from
                // slot 2, so `obj.BehaviorSource = src` in Lua arrives here.
                BehaviorDesigner.Runtime.ExternalBehavior gen_to_be_invoked = (BehaviorDesigner.Runtime.ExternalBehavior)translator.FastGetCSObj(L, 1);
            
                // The converted value is assigned straight to the property, so any checks happen
                // inside the C# setter.
                gen_to_be_invoked.BehaviorSource = (BehaviorDesigner.Runtime.BehaviorSource)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.BehaviorSource));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // A property assignment gives nothing back to Lua, hence zero results.
            return 0;
        }
        
    }
}
