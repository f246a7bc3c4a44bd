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
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class FairyGUIObjectTypeWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.ObjectType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            Utils.BeginClassRegister(type, L, null, 18, 0, 0);
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Image", FairyGUI.ObjectType.Image);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MovieClip", FairyGUI.ObjectType.MovieClip);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Swf", FairyGUI.ObjectType.Swf);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Graph", FairyGUI.ObjectType.Graph);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Loader", FairyGUI.ObjectType.Loader);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Group", FairyGUI.ObjectType.Group);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Text", FairyGUI.ObjectType.Text);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RichText", FairyGUI.ObjectType.RichText);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "InputText", FairyGUI.ObjectType.InputText);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Component", FairyGUI.ObjectType.Component);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "List", FairyGUI.ObjectType.List);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Label", FairyGUI.ObjectType.Label);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Button", FairyGUI.ObjectType.Button);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ComboBox", FairyGUI.ObjectType.ComboBox);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ProgressBar", FairyGUI.ObjectType.ProgressBar);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Slider", FairyGUI.ObjectType.Slider);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ScrollBar", FairyGUI.ObjectType.ScrollBar);
			
			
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
				translator.PushFairyGUIObjectType(L, (FairyGUI.ObjectType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                if (LuaAPI.xlua_is_eq_str(L, 1, "Image"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Image);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "MovieClip"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.MovieClip);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Swf"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Swf);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Graph"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Graph);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Loader"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Loader);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Group"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Group);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Text"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Text);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "RichText"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.RichText);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "InputText"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.InputText);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Component"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Component);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "List"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.List);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Label"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Label);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Button"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Button);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ComboBox"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.ComboBox);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ProgressBar"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.ProgressBar);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Slider"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.Slider);
                else if (LuaAPI.xlua_is_eq_str(L, 1, "ScrollBar"))
                    translator.PushFairyGUIObjectType(L, FairyGUI.ObjectType.ScrollBar);
                else 
                    return LuaAPI.luaL_error(L, "invalid string for FairyGUI.ObjectType!");
            }
			else
			{
				return LuaAPI.luaL_error(L, "invalid lua type for FairyGUI.ObjectType! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
    }
}
