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
    public class FairyGUIFillTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.FillType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            Utils.BeginClassRegister(type, L, null, 7, 0, 0);
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", FairyGUI.FillType.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Scale", FairyGUI.FillType.Scale);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleMatchHeight", FairyGUI.FillType.ScaleMatchHeight);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleMatchWidth", FairyGUI.FillType.ScaleMatchWidth);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleFree", FairyGUI.FillType.ScaleFree);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScaleNoBorder", FairyGUI.FillType.ScaleNoBorder);
			
			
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
				translator.PushFairyGUIFillType(L, (FairyGUI.FillType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "None"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.None);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Scale"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.Scale);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleMatchHeight"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.ScaleMatchHeight);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleMatchWidth"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.ScaleMatchWidth);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleFree"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.ScaleFree);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScaleNoBorder"))
                    translator.PushFairyGUIFillType(L, FairyGUI.FillType.ScaleNoBorder);
                else 
                    return LuaAPI.luaL_error(L, "invalid string for FairyGUI.FillType!");
            }
			else
			{
				return LuaAPI.luaL_error(L, "invalid lua type for FairyGUI.FillType! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
    }
}
