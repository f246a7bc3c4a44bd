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
    public class FairyGUIAlignTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.AlignType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Left", FairyGUI.AlignType.Left);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Center", FairyGUI.AlignType.Center);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Right", FairyGUI.AlignType.Right);
			
			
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
				translator.PushFairyGUIAlignType(L, (FairyGUI.AlignType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Left"))
                    translator.PushFairyGUIAlignType(L, FairyGUI.AlignType.Left);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Center"))
                    translator.PushFairyGUIAlignType(L, FairyGUI.AlignType.Center);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Right"))
                    translator.PushFairyGUIAlignType(L, FairyGUI.AlignType.Right);
                else 
                    return LuaAPI.luaL_error(L, "invalid string for FairyGUI.AlignType!");
            }
			else
			{
				return LuaAPI.luaL_error(L, "invalid lua type for FairyGUI.AlignType! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
    }
}
