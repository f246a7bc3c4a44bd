#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class FairyGUITweenPropTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.TweenPropType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            Utils.BeginClassRegister(type, L, null, 18, 0, 0);
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", FairyGUI.TweenPropType.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "X", FairyGUI.TweenPropType.X);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Y", FairyGUI.TweenPropType.Y);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Z", FairyGUI.TweenPropType.Z);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "XY", FairyGUI.TweenPropType.XY);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Position", FairyGUI.TweenPropType.Position);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Width", FairyGUI.TweenPropType.Width);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Height", FairyGUI.TweenPropType.Height);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Size", FairyGUI.TweenPropType.Size);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleX", FairyGUI.TweenPropType.ScaleX);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleY", FairyGUI.TweenPropType.ScaleY);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Scale", FairyGUI.TweenPropType.Scale);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Rotation", FairyGUI.TweenPropType.Rotation);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RotationX", FairyGUI.TweenPropType.RotationX);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RotationY", FairyGUI.TweenPropType.RotationY);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Alpha", FairyGUI.TweenPropType.Alpha);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Progress", FairyGUI.TweenPropType.Progress);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				translator.PushFairyGUITweenPropType(L, (FairyGUI.TweenPropType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "None"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.None);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "X"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.X);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Y"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Y);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Z"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Z);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "XY"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.XY);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Position"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Position);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Width"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Width);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Height"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Height);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Size"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Size);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleX"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.ScaleX);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleY"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.ScaleY);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Scale"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Scale);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Rotation"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Rotation);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "RotationX"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.RotationX);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "RotationY"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.RotationY);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Alpha"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Alpha);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Progress"))
                    translator.PushFairyGUITweenPropType(L, FairyGUI.TweenPropType.Progress);
                else 
                    return LuaAPI.luaL_error(L, "invalid string for FairyGUI.TweenPropType!");
            }
			else
			{
				return LuaAPI.luaL_error(L, "invalid lua type for FairyGUI.TweenPropType! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
    }
}
