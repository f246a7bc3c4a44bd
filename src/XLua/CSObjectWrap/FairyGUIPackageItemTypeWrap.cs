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
    public class FairyGUIPackageItemTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.PackageItemType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            Utils.BeginClassRegister(type, L, null, 10, 0, 0);
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Image", FairyGUI.PackageItemType.Image);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MovieClip", FairyGUI.PackageItemType.MovieClip);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Sound", FairyGUI.PackageItemType.Sound);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Component", FairyGUI.PackageItemType.Component);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Atlas", FairyGUI.PackageItemType.Atlas);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Font", FairyGUI.PackageItemType.Font);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Swf", FairyGUI.PackageItemType.Swf);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Misc", FairyGUI.PackageItemType.Misc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Unknown", FairyGUI.PackageItemType.Unknown);
			
			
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
				translator.PushFairyGUIPackageItemType(L, (FairyGUI.PackageItemType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Image"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Image);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "MovieClip"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.MovieClip);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Sound"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Sound);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Component"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Component);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Atlas"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Atlas);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Font"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Font);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Swf"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Swf);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Misc"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Misc);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Unknown"))
                    translator.PushFairyGUIPackageItemType(L, FairyGUI.PackageItemType.Unknown);
                else 
                    return LuaAPI.luaL_error(L, "invalid string for FairyGUI.PackageItemType!");
            }
			else
			{
				return LuaAPI.luaL_error(L, "invalid lua type for FairyGUI.PackageItemType! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
    }
}
