/*
 * Exposes eight C# enum types to Lua through xLua: five from FairyGUI and three from
 * UnityGameFramework.Runtime, one wrapper class per enum. Each wrapper's __Register builds a Lua
 * class table holding one entry per enum member plus a __CastFrom function. __CastFrom reads the
 * first Lua argument and turns it into the enum value. A number is cast directly and a string is
 * matched against the member names. Any other string or Lua type raises a Lua error. The wrappers
 * share no fields; each call looks up the ObjectTranslator bound to the given Lua state instead of
 * caching it.
 */
using System;
using XLua;
using FairyGUI;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Wraps FairyGUI.TransitionActionType, the largest enum here with seventeen named members, so
    /// its tables are the longest; the other wrappers repeat the same shape with fewer members.
    /// </summary>
    public class FairyGUITransitionActionTypeWrap
    {
        /// <summary>
        /// Order matters: the object-side Begin/End pair runs first, then BeginClassRegister opens
        /// the class table that every following RegisterObject and RegisterFunc writes into, and
        /// EndClassRegister closes it, so new entries must stay between those two calls.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
	        // The translator is resolved from the Lua state pointer rather than stored, so the
	        // same wrapper works for any Lua state the pool knows about.
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// Zero counts here and null callbacks in the matching End call mean no instance
			// methods, getters or setters are added for enum values on the object side.
			Utils.BeginObjectRegister(typeof(FairyGUI.TransitionActionType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(FairyGUI.TransitionActionType), L, translator, null, null, null, null, null);
		    // 18 equals the entries registered below: seventeen enum members plus __CastFrom.
		    // Adding or removing a member should change this count to match.
		    Utils.BeginClassRegister(typeof(FairyGUI.TransitionActionType), L, null, 18, 0, 0);
			// Each member is stored on the class table under its C# name, so Lua reads
			// FairyGUI.TransitionActionType.XY as a ready-made enum value instead of a bare
			// number.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "XY", FairyGUI.TransitionActionType.XY);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Size", FairyGUI.TransitionActionType.Size);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Scale", FairyGUI.TransitionActionType.Scale);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Pivot", FairyGUI.TransitionActionType.Pivot);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Alpha", FairyGUI.TransitionActionType.Alpha);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Rotation", FairyGUI.TransitionActionType.Rotation);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Color", FairyGUI.TransitionActionType.Color);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Animation", FairyGUI.TransitionActionType.Animation);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Visible", FairyGUI.TransitionActionType.Visible);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Sound", FairyGUI.TransitionActionType.Sound);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Transition", FairyGUI.TransitionActionType.Transition);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Shake", FairyGUI.TransitionActionType.Shake);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ColorFilter", FairyGUI.TransitionActionType.ColorFilter);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Skew", FairyGUI.TransitionActionType.Skew);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Text", FairyGUI.TransitionActionType.Text);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Icon", FairyGUI.TransitionActionType.Icon);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Unknown", FairyGUI.TransitionActionType.Unknown);
			
			
			// __CastFrom is placed beside the members on the class table; it is the only function
			// registered here.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			// Closes the class table opened by BeginClassRegister above; registrations after this
			// call would not be part of it.
			Utils.EndClassRegister(typeof(FairyGUI.TransitionActionType), L, translator);
        }
		
		
        /// <summary>
        /// The attribute marks the static method as a lua_CSFunction that native Lua code calls
        /// back into, which ahead-of-time compiled platforms need for the native-to-managed call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    // Looked up again on each call because the callback only receives the raw state
		    // pointer.
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only stack slot 1 is read; any extra Lua arguments are ignored.
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            // Numbers are tried before strings, so a Lua number never goes through the name
            // comparison below.
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// The integer is cast with no check against the named members, so a number outside
				// the enum's defined values still yields an enum value, just one with no name.
				// Returning 1 tells Lua that one result was pushed.
				translator.PushFairyGUITransitionActionType(L, (FairyGUI.TransitionActionType)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // Names are tested one after another and the first match wins; because all names
                // differ, the order of the tests does not change the result. For example, the
                // string "Scale" fails "XY" and "Size" and then pushes TransitionActionType.Scale.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "XY" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.XY);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Size" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Size);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Scale" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Scale);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Pivot" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Pivot);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Alpha" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Alpha);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Rotation" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Rotation);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Color" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Color);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Animation" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Animation);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Visible" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Visible);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Sound" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Sound);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Transition" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Transition);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Shake" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Shake);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "ColorFilter" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.ColorFilter);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Skew" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Skew);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Text" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Text);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Icon" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Icon);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Unknown" ))
                {
					translator.PushFairyGUITransitionActionType(L, FairyGUI.TransitionActionType.Unknown);
					return 1;
                }
                else 
                {
					// A string that matches none of the seventeen names ends here. luaL_error
					// raises the Lua error, and the return only satisfies the int signature.
					return LuaDLL.Lua.luaL_error(L, "invalid string for FairyGUI.TransitionActionType!");
                }
            }
            else
            {
                // Reached for every Lua type other than number and string, such as nil, boolean or
                // table, so a call with no argument also fails here.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for FairyGUI.TransitionActionType! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps FairyGUI.GroupLayoutType with three named members.
    /// </summary>
    public class FairyGUIGroupLayoutTypeWrap
    {
        /// <summary>
        /// Follows the same Begin/End order as the other wrappers: object side first, then the
        /// class table filled between BeginClassRegister and EndClassRegister.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(FairyGUI.GroupLayoutType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(FairyGUI.GroupLayoutType), L, translator, null, null, null, null, null);
		    // 4 is the three members registered below plus __CastFrom.
		    Utils.BeginClassRegister(typeof(FairyGUI.GroupLayoutType), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", FairyGUI.GroupLayoutType.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Horizontal", FairyGUI.GroupLayoutType.Horizontal);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Vertical", FairyGUI.GroupLayoutType.Vertical);
			
			
			// Registered last, after the members, inside the still-open class table.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(FairyGUI.GroupLayoutType), L, translator);
        }
		
		
        /// <summary>
        /// Same conversion scheme as the other wrappers: number by cast, string by exact name,
        /// anything else is an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// A number is cast straight to GroupLayoutType, so any integer is accepted without
				// a range check.
				translator.PushFairyGUIGroupLayoutType(L, (FairyGUI.GroupLayoutType)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // "None", "Horizontal" and "Vertical" are the only strings accepted; each pushes
                // its matching member and returns one result.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "None" ))
                {
					translator.PushFairyGUIGroupLayoutType(L, FairyGUI.GroupLayoutType.None);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Horizontal" ))
                {
					translator.PushFairyGUIGroupLayoutType(L, FairyGUI.GroupLayoutType.Horizontal);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Vertical" ))
                {
					translator.PushFairyGUIGroupLayoutType(L, FairyGUI.GroupLayoutType.Vertical);
					return 1;
                }
                else 
                {
					// Any other string stops here with a Lua error naming GroupLayoutType.
					return LuaDLL.Lua.luaL_error(L, "invalid string for FairyGUI.GroupLayoutType!");
                }
            }
            else
            {
                // A non-number, non-string argument, including a missing one, ends here.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for FairyGUI.GroupLayoutType! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps FairyGUI.ChildrenRenderOrder with three named members.
    /// </summary>
    public class FairyGUIChildrenRenderOrderWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(FairyGUI.ChildrenRenderOrder), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(FairyGUI.ChildrenRenderOrder), L, translator, null, null, null, null, null);
		    // 4 counts Ascent, Descent, Arch and __CastFrom.
		    Utils.BeginClassRegister(typeof(FairyGUI.ChildrenRenderOrder), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Ascent", FairyGUI.ChildrenRenderOrder.Ascent);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Descent", FairyGUI.ChildrenRenderOrder.Descent);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Arch", FairyGUI.ChildrenRenderOrder.Arch);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(FairyGUI.ChildrenRenderOrder), L, translator);
        }
		
		
        /// <summary>
        /// Lua code can call __CastFrom("Arch") or pass a number to get a ChildrenRenderOrder
        /// value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// The integer is cast unchecked, just as in the other wrappers.
				translator.PushFairyGUIChildrenRenderOrder(L, (FairyGUI.ChildrenRenderOrder)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // The three names are tested in order and the first equal string decides the
                // pushed value.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Ascent" ))
                {
					translator.PushFairyGUIChildrenRenderOrder(L, FairyGUI.ChildrenRenderOrder.Ascent);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Descent" ))
                {
					translator.PushFairyGUIChildrenRenderOrder(L, FairyGUI.ChildrenRenderOrder.Descent);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Arch" ))
                {
					translator.PushFairyGUIChildrenRenderOrder(L, FairyGUI.ChildrenRenderOrder.Arch);
					return 1;
                }
                else 
                {
					// Unmatched strings raise an error naming ChildrenRenderOrder.
					return LuaDLL.Lua.luaL_error(L, "invalid string for FairyGUI.ChildrenRenderOrder!");
                }
            }
            else
            {
                // Types other than number and string fail with the Lua type included in the
                // message.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for FairyGUI.ChildrenRenderOrder! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps FairyGUI.PopupDirection with three named members.
    /// </summary>
    public class FairyGUIPopupDirectionWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(FairyGUI.PopupDirection), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(FairyGUI.PopupDirection), L, translator, null, null, null, null, null);
		    // 4 counts Auto, Up, Down and __CastFrom.
		    Utils.BeginClassRegister(typeof(FairyGUI.PopupDirection), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Auto", FairyGUI.PopupDirection.Auto);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Up", FairyGUI.PopupDirection.Up);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Down", FairyGUI.PopupDirection.Down);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(FairyGUI.PopupDirection), L, translator);
        }
		
		
        /// <summary>
        /// This callback has the same shape as the other wrappers' __CastFrom, with its own
        /// type-specific push method.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// The cast accepts any integer, so a number maps to PopupDirection even when no
				// member has that value.
				translator.PushFairyGUIPopupDirection(L, (FairyGUI.PopupDirection)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // Strings resolve by exact comparison against "Auto", "Up" and "Down".
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Auto" ))
                {
					translator.PushFairyGUIPopupDirection(L, FairyGUI.PopupDirection.Auto);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Up" ))
                {
					translator.PushFairyGUIPopupDirection(L, FairyGUI.PopupDirection.Up);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Down" ))
                {
					translator.PushFairyGUIPopupDirection(L, FairyGUI.PopupDirection.Down);
					return 1;
                }
                else 
                {
					// Reached by any string outside the three names.
					return LuaDLL.Lua.luaL_error(L, "invalid string for FairyGUI.PopupDirection!");
                }
            }
            else
            {
                // Reached by any argument that is neither a number nor a string.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for FairyGUI.PopupDirection! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps FairyGUI.FitScreen, which has four members, one more than the neighbouring wrappers.
    /// </summary>
    public class FairyGUIFitScreenWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(FairyGUI.FitScreen), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(FairyGUI.FitScreen), L, translator, null, null, null, null, null);
		    // 5 counts the four members plus __CastFrom, one higher than the three-member
		    // wrappers.
		    Utils.BeginClassRegister(typeof(FairyGUI.FitScreen), L, null, 5, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", FairyGUI.FitScreen.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitSize", FairyGUI.FitScreen.FitSize);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitWidthAndSetMiddle", FairyGUI.FitScreen.FitWidthAndSetMiddle);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FitHeightAndSetCenter", FairyGUI.FitScreen.FitHeightAndSetCenter);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(FairyGUI.FitScreen), L, translator);
        }
		
		
        /// <summary>
        /// Converts a Lua number or member name into a FitScreen value through the translator's
        /// FitScreen push method.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// The number is cast with no check that it names a FitScreen member.
				translator.PushFairyGUIFitScreen(L, (FairyGUI.FitScreen)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // The four names are checked in registration order, and only exact matches are
                // pushed.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "None" ))
                {
					translator.PushFairyGUIFitScreen(L, FairyGUI.FitScreen.None);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "FitSize" ))
                {
					translator.PushFairyGUIFitScreen(L, FairyGUI.FitScreen.FitSize);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "FitWidthAndSetMiddle" ))
                {
					translator.PushFairyGUIFitScreen(L, FairyGUI.FitScreen.FitWidthAndSetMiddle);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "FitHeightAndSetCenter" ))
                {
					translator.PushFairyGUIFitScreen(L, FairyGUI.FitScreen.FitHeightAndSetCenter);
					return 1;
                }
                else 
                {
					// Any other string ends here with a Lua error.
					return LuaDLL.Lua.luaL_error(L, "invalid string for FairyGUI.FitScreen!");
                }
            }
            else
            {
                // Any other Lua type ends here.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for FairyGUI.FitScreen! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps UnityGameFramework.Runtime.ShutdownType with three named members; the registration
    /// follows the same steps as the FairyGUI wrappers.
    /// </summary>
    public class UnityGameFrameworkRuntimeShutdownTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(UnityGameFramework.Runtime.ShutdownType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(UnityGameFramework.Runtime.ShutdownType), L, translator, null, null, null, null, null);
		    // 4 counts None, Restart, Quit and __CastFrom.
		    Utils.BeginClassRegister(typeof(UnityGameFramework.Runtime.ShutdownType), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", UnityGameFramework.Runtime.ShutdownType.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Restart", UnityGameFramework.Runtime.ShutdownType.Restart);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Quit", UnityGameFramework.Runtime.ShutdownType.Quit);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(UnityGameFramework.Runtime.ShutdownType), L, translator);
        }
		
		
        /// <summary>
        /// Converts the first Lua argument into a ShutdownType value and pushes it for the Lua
        /// caller.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// Unchecked cast from the Lua integer, as in every wrapper here.
				translator.PushUnityGameFrameworkRuntimeShutdownType(L, (UnityGameFramework.Runtime.ShutdownType)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // "None", "Restart" and "Quit" are the accepted strings; for example, "Quit" fails
                // the first two tests and pushes ShutdownType.Quit.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "None" ))
                {
					translator.PushUnityGameFrameworkRuntimeShutdownType(L, UnityGameFramework.Runtime.ShutdownType.None);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Restart" ))
                {
					translator.PushUnityGameFrameworkRuntimeShutdownType(L, UnityGameFramework.Runtime.ShutdownType.Restart);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Quit" ))
                {
					translator.PushUnityGameFrameworkRuntimeShutdownType(L, UnityGameFramework.Runtime.ShutdownType.Quit);
					return 1;
                }
                else 
                {
					// Unmatched strings raise a Lua error naming ShutdownType.
					return LuaDLL.Lua.luaL_error(L, "invalid string for UnityGameFramework.Runtime.ShutdownType!");
                }
            }
            else
            {
                // Non-number, non-string arguments raise a Lua error that includes the received
                // Lua type.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for UnityGameFramework.Runtime.ShutdownType! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps UnityGameFramework.Runtime.DebuggerActiveWindowType with three named members.
    /// </summary>
    public class UnityGameFrameworkRuntimeDebuggerActiveWindowTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(UnityGameFramework.Runtime.DebuggerActiveWindowType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(UnityGameFramework.Runtime.DebuggerActiveWindowType), L, translator, null, null, null, null, null);
		    // 4 counts Auto, Close, Open and __CastFrom.
		    Utils.BeginClassRegister(typeof(UnityGameFramework.Runtime.DebuggerActiveWindowType), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Auto", UnityGameFramework.Runtime.DebuggerActiveWindowType.Auto);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Close", UnityGameFramework.Runtime.DebuggerActiveWindowType.Close);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Open", UnityGameFramework.Runtime.DebuggerActiveWindowType.Open);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(UnityGameFramework.Runtime.DebuggerActiveWindowType), L, translator);
        }
		
		
        /// <summary>
        /// Converts a Lua number or name into a DebuggerActiveWindowType value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// The number is cast without a range check.
				translator.PushUnityGameFrameworkRuntimeDebuggerActiveWindowType(L, (UnityGameFramework.Runtime.DebuggerActiveWindowType)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // Each of the three names pushes its matching member; any other string falls to
                // the final else.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Auto" ))
                {
					translator.PushUnityGameFrameworkRuntimeDebuggerActiveWindowType(L, UnityGameFramework.Runtime.DebuggerActiveWindowType.Auto);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Close" ))
                {
					translator.PushUnityGameFrameworkRuntimeDebuggerActiveWindowType(L, UnityGameFramework.Runtime.DebuggerActiveWindowType.Close);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Open" ))
                {
					translator.PushUnityGameFrameworkRuntimeDebuggerActiveWindowType(L, UnityGameFramework.Runtime.DebuggerActiveWindowType.Open);
					return 1;
                }
                else 
                {
					// Reached by strings outside Auto, Close and Open.
					return LuaDLL.Lua.luaL_error(L, "invalid string for UnityGameFramework.Runtime.DebuggerActiveWindowType!");
                }
            }
            else
            {
                // Reached by any Lua type other than number and string.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for UnityGameFramework.Runtime.DebuggerActiveWindowType! Expect number or string, got + " + lua_type);
            }
        }
	}

    /// <summary>
    /// Wraps UnityGameFramework.Runtime.ReadWritePathType with three named members.
    /// </summary>
    public class UnityGameFrameworkRuntimeReadWritePathTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
	        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(UnityGameFramework.Runtime.ReadWritePathType), L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(typeof(UnityGameFramework.Runtime.ReadWritePathType), L, translator, null, null, null, null, null);
		    // 4 counts Unspecified, TemporaryCache, PersistentData and __CastFrom.
		    Utils.BeginClassRegister(typeof(UnityGameFramework.Runtime.ReadWritePathType), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Unspecified", UnityGameFramework.Runtime.ReadWritePathType.Unspecified);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TemporaryCache", UnityGameFramework.Runtime.ReadWritePathType.TemporaryCache);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PersistentData", UnityGameFramework.Runtime.ReadWritePathType.PersistentData);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            
			Utils.EndClassRegister(typeof(UnityGameFramework.Runtime.ReadWritePathType), L, translator);
        }
		
		
        /// <summary>
        /// Converts a Lua number or member name into a ReadWritePathType value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaDLL.Lua.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) 
            {
				// Any integer is cast straight to ReadWritePathType.
				translator.PushUnityGameFrameworkRuntimeReadWritePathType(L, (UnityGameFramework.Runtime.ReadWritePathType)LuaDLL.Lua.xlua_tointeger(L, 1));
				return 1;
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) 
            {
                // The three names are compared in order, and the first equal one is pushed.
                if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "Unspecified" ))
                {
					translator.PushUnityGameFrameworkRuntimeReadWritePathType(L, UnityGameFramework.Runtime.ReadWritePathType.Unspecified);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "TemporaryCache" ))
                {
					translator.PushUnityGameFrameworkRuntimeReadWritePathType(L, UnityGameFramework.Runtime.ReadWritePathType.TemporaryCache);
					return 1;
                }
                else if (LuaDLL.Lua.xlua_is_eq_str( L, 1, "PersistentData" ))
                {
					translator.PushUnityGameFrameworkRuntimeReadWritePathType(L, UnityGameFramework.Runtime.ReadWritePathType.PersistentData);
					return 1;
                }
                else 
                {
					// Unmatched strings raise an error naming ReadWritePathType.
					return LuaDLL.Lua.luaL_error(L, "invalid string for UnityGameFramework.Runtime.ReadWritePathType!");
                }
            }
            else
            {
                // Any argument that is neither a number nor a string, including nil, ends here.
                return LuaDLL.Lua.luaL_error(L, "invalid lua type for UnityGameFramework.Runtime.ReadWritePathType! Expect number or string, got + " + lua_type);
            }
        }
	}
}
