/*
 * Exposes BehaviorDesigner's BehaviorTree to Lua scripts. __Register fills the type's method table
 * with 23 C# callbacks and sets a constructor. Each callback reads its arguments from the Lua
 * stack, calls a static Game.Runtime.BehaviorExtension method with the tree as the first argument,
 * and pushes any result back. All callbacks share one stack layout: slot 1 holds the tree, slot 2
 * usually holds a variable or event name, and slot 3 holds the value or callback. Each callback
 * reports a thrown C# exception as a Lua error, and none of these methods can be called from Lua
 * until __Register has run for that state.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
namespace XLua.CSObjectWrap
{
    public class BehaviorDesignerRuntimeBehaviorTreeWrap 
    {
        /// <summary>
        /// Instance methods are registered between BeginObjectRegister and EndObjectRegister, and
        /// the constructor between BeginClassRegister and EndClassRegister. Keep each RegisterFunc
        /// inside the pair whose table it belongs to.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// The translator is looked up per Lua state, so it maps objects for this L
			// specifically.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(BehaviorDesigner.Runtime.BehaviorTree);
			// The 23 passed here equals the number of METHOD_IDX registrations that follow, so
			// change it whenever a method is added or removed. The zero counts match the fact that
			// no metamethods, getters or setters are registered.
			Utils.BeginObjectRegister(type, L, translator, 0, 23, 0, 0, -1);
			
			// Each string is the name Lua code calls on a tree instance. For example,
			// tree:SetVariableInt("hp", 10) reaches _m_SetVariableInt with the tree in slot 1,
			// "hp" in slot 2 and 10 in slot 3.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableGameObjectList", _m_SetVariableGameObjectList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableGameObject", _m_SetVariableGameObject);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableEntityData", _m_SetVariableEntityData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableEntityDataList", _m_SetVariableEntityDataList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableString", _m_SetVariableString);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableStringList", _m_SetVariableStringList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableInt", _m_SetVariableInt);
			// Of the 23 entries, only GetVariableInt, GetVariableBool and GetVariableVector3 push
			// a result; every other entry returns nothing to Lua.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetVariableInt", _m_GetVariableInt);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableIntList", _m_SetVariableIntList);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableFloat", _m_SetVariableFloat);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableBool", _m_SetVariableBool);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetVariableBool", _m_GetVariableBool);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableUserData", _m_SetVariableUserData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableBehaviorData", _m_SetVariableBehaviorData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableBehaviorDataList", _m_SetVariableBehaviorDataList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableVector3", _m_SetVariableVector3);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetVariableVector3", _m_GetVariableVector3);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVariableSkillResultList", _m_SetVariableSkillResultList);
            // RegisterOnEvent and UnRegisterOnEvent take a one-argument Lua callback, while
            // RegisterOnEventTwo takes a two-argument one.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RegisterOnEvent", _m_RegisterOnEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RegisterOnEventTwo", _m_RegisterOnEventTwo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendObjectEvent", _m_SendObjectEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnRegisterOnEvent", _m_UnRegisterOnEvent);
			// MergeVariables is the one entry whose slot 2 holds an object rather than a name
			// string.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "MergeVariables", _m_MergeVariables);
			
            Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // The class side registers only the constructor; no static fields or methods are added
            // before EndClassRegister.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            Utils.EndClassRegister(type, L, translator);
		}
		/// <summary>
		/// Runs when Lua calls the class table itself, for example
		/// BehaviorDesigner.Runtime.BehaviorTree(). The attribute marks the static method as a
		/// native callback so that it can be passed to Lua under AOT compilation.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// The class table arrives as argument 1, so a top of 1 means the call had no user
				// arguments. A call such as BehaviorTree(x) gives a top of 2, skips this branch
				// and reaches the invalid-arguments error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					BehaviorDesigner.Runtime.BehaviorTree gen_ret = new BehaviorDesigner.Runtime.BehaviorTree();
					// Push wraps the new object for Lua, and returning 1 reports that one value
					// sits on the stack.
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// luaL_error passes the message to the calling script as a Lua error. The message
				// embeds gen_e's ToString(), which includes its stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			// Reached only when the argument count check fails, because the success branch and the
			// catch both return earlier.
			return LuaAPI.luaL_error(L, "invalid arguments to BehaviorDesigner.Runtime.BehaviorTree constructor!");
            
        }
        
		
        
		
        
        /// <summary>
        /// Every method wrapper below has the same shape: find the translator, take the tree from
        /// slot 1, read its arguments from slots 2 and 3, call BehaviorExtension, and return the
        /// number of values pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableGameObjectList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    // FastGetCSObj reads slot 1 without a type check, so the cast throws if slot 1
			    // holds some other C# type, and the catch reports that as a Lua error. Calling
			    // with ':' is what puts the tree in slot 1.
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    // lua_tostring also accepts a Lua number and converts it, so passing 5 as the
                    // name gives the string "5".
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // GetObject converts the value in slot 3 to the requested array type through
                    // the translator.
                    UnityEngine.GameObject[] _value = (UnityEngine.GameObject[])translator.GetObject(L, 3, typeof(UnityEngine.GameObject[]));
                    
                    // The called method is a static on BehaviorExtension, so the tree is passed
                    // explicitly as its first argument.
                    Game.Runtime.BehaviorExtension.SetVariableGameObjectList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    // Returning 0 tells Lua that this call yields no values.
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableGameObject(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Same as the list variant, except that slot 3 is converted to a single
                    // GameObject.
                    UnityEngine.GameObject _value = (UnityEngine.GameObject)translator.GetObject(L, 3, typeof(UnityEngine.GameObject));
                    
                    Game.Runtime.BehaviorExtension.SetVariableGameObject( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableEntityData(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to one EntityData, and the list variant below takes an
                    // array of them.
                    Game.Runtime.EntityData _value = (Game.Runtime.EntityData)translator.GetObject(L, 3, typeof(Game.Runtime.EntityData));
                    
                    Game.Runtime.BehaviorExtension.SetVariableEntityData( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableEntityDataList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // The array type passed to GetObject matches the cast, so the conversion
                    // produces an EntityData[] directly.
                    Game.Runtime.EntityData[] _value = (Game.Runtime.EntityData[])translator.GetObject(L, 3, typeof(Game.Runtime.EntityData[]));
                    
                    Game.Runtime.BehaviorExtension.SetVariableEntityDataList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableString(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // The value is read with lua_tostring like the name, so a number value is
                    // stored as text; for example, 3 arrives as "3".
                    string _value = LuaAPI.lua_tostring(L, 3);
                    
                    Game.Runtime.BehaviorExtension.SetVariableString( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableStringList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to string[] by the translator rather than read with
                    // lua_tostring.
                    string[] _value = (string[])translator.GetObject(L, 3, typeof(string[]));
                    
                    Game.Runtime.BehaviorExtension.SetVariableStringList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableInt(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // xlua_tointeger reads slot 3 as a C# int.
                    int _value = LuaAPI.xlua_tointeger(L, 3);
                    
                    Game.Runtime.BehaviorExtension.SetVariableInt( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetVariableInt(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    // Only the tree and the name are read; no slot 3 is used.
                    int gen_ret = Game.Runtime.BehaviorExtension.GetVariableInt( gen_to_be_invoked, _name );
                    // The int result is pushed as a Lua integer, and returning 1 tells Lua to take
                    // that one value.
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableIntList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to int[] by the translator.
                    int[] _value = (int[])translator.GetObject(L, 3, typeof(int[]));
                    
                    Game.Runtime.BehaviorExtension.SetVariableIntList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableFloat(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // lua_tonumber returns a double that is narrowed to float. For example, 0.1
                    // becomes the nearest float, 0.100000001490116. A slot 3 value that Lua cannot
                    // convert to a number reads as 0.
                    float _value = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    Game.Runtime.BehaviorExtension.SetVariableFloat( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableBool(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // lua_toboolean follows Lua truth rules: only nil and false give false, so 0
                    // and "" both arrive as true.
                    bool _value = LuaAPI.lua_toboolean(L, 3);
                    
                    Game.Runtime.BehaviorExtension.SetVariableBool( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetVariableBool(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    bool gen_ret = Game.Runtime.BehaviorExtension.GetVariableBool( gen_to_be_invoked, _name );
                    // The bool result is pushed as a Lua boolean and counted as one return value.
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableUserData(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Asking GetObject for object lets any Lua value in slot 3 through as its C#
                    // form.
                    object _value = translator.GetObject(L, 3, typeof(object));
                    
                    Game.Runtime.BehaviorExtension.SetVariableUserData( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableBehaviorData(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to one BehaviorData, and the list variant below takes an
                    // array.
                    Game.Runtime.BehaviorData _value = (Game.Runtime.BehaviorData)translator.GetObject(L, 3, typeof(Game.Runtime.BehaviorData));
                    
                    Game.Runtime.BehaviorExtension.SetVariableBehaviorData( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableBehaviorDataList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // The array type passed to GetObject matches the cast.
                    Game.Runtime.BehaviorData[] _value = (Game.Runtime.BehaviorData[])translator.GetObject(L, 3, typeof(Game.Runtime.BehaviorData[]));
                    
                    Game.Runtime.BehaviorExtension.SetVariableBehaviorDataList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableVector3(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // translator.Get fills the Vector3 struct from slot 3 through an out parameter
                    // instead of going through GetObject and a cast.
                    UnityEngine.Vector3 _value;translator.Get(L, 3, out _value);
                    
                    Game.Runtime.BehaviorExtension.SetVariableVector3( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetVariableVector3(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                    UnityEngine.Vector3 gen_ret = Game.Runtime.BehaviorExtension.GetVariableVector3( gen_to_be_invoked, _name );
                    // The Vector3 result is pushed through the translator's Vector3-specific push
                    // and counted as one return value.
                    translator.PushUnityEngineVector3(L, gen_ret);
                    
                    
                    
                    return 1;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetVariableSkillResultList(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to a BaseSkillResult[] before the call.
                    Game.Runtime.BaseSkillResult[] _value = (Game.Runtime.BaseSkillResult[])translator.GetObject(L, 3, typeof(Game.Runtime.BaseSkillResult[]));
                    
                    Game.Runtime.BehaviorExtension.SetVariableSkillResultList( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RegisterOnEvent(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // GetDelegate turns the Lua function in slot 3 into an Action<object>, so the
                    // C# side calls it with one argument.
                    System.Action<object> _func = translator.GetDelegate<System.Action<object>>(L, 3);
                    
                    Game.Runtime.BehaviorExtension.RegisterOnEvent( gen_to_be_invoked, _name, _func );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RegisterOnEventTwo(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // Same as RegisterOnEvent, but the delegate type takes two arguments, so the
                    // Lua function receives two values.
                    System.Action<object, object> _func = translator.GetDelegate<System.Action<object, object>>(L, 3);
                    
                    Game.Runtime.BehaviorExtension.RegisterOnEventTwo( gen_to_be_invoked, _name, _func );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SendObjectEvent(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // As with SetVariableUserData, any Lua value in slot 3 is accepted as the
                    // event payload, typed object.
                    object _value = translator.GetObject(L, 3, typeof(object));
                    
                    Game.Runtime.BehaviorExtension.SendObjectEvent( gen_to_be_invoked, _name, _value );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UnRegisterOnEvent(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    string _name = LuaAPI.lua_tostring(L, 2);
                    // The delegate is built exactly as in RegisterOnEvent, with the same
                    // Action<object> type, before it is passed for removal.
                    System.Action<object> _func = translator.GetDelegate<System.Action<object>>(L, 3);
                    
                    Game.Runtime.BehaviorExtension.UnRegisterOnEvent( gen_to_be_invoked, _name, _func );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_MergeVariables(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
			    BehaviorDesigner.Runtime.BehaviorTree gen_to_be_invoked = (BehaviorDesigner.Runtime.BehaviorTree)translator.FastGetCSObj(L, 1);
            
                
                    // Slot 2 holds the second Behavior instead of a name, and no slot 3 is read.
                    BehaviorDesigner.Runtime.Behavior behavior = (BehaviorDesigner.Runtime.Behavior)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.Behavior));
                    
                    Game.Runtime.BehaviorExtension.MergeVariables( gen_to_be_invoked, behavior );
                    
                    
                    
                    return 0;
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
