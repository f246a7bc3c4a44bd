using System;
using XLua;
using FairyGUI;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Exposes AsyncCreationHelper to scripts: a constructor with no arguments, and the static
    /// CreateObject that builds an interface object in the background and hands it back through a
    /// callback.
    /// </summary>
    public class FairyGUIAsyncCreationHelperWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(FairyGUI.AsyncCreationHelper);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null,
			    null, null);

		    // __CreateInstance is the constructor scripts reach by calling the class table; the
		    // size hint of 2 covers CreateObject and the cast entry.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			
			
            
			
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateObject", _m_CreateObject_xlua_st_);
            
			
			
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try {
		        ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // When the class table is called, it arrives as the only argument, so a stack
                // height of exactly 1 means the script passed no constructor arguments.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    FairyGUI.AsyncCreationHelper gen_ret = new FairyGUI.AsyncCreationHelper();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // C# exceptions are turned into script errors so they do not cross the native
                // boundary unhandled.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to FairyGUI.AsyncCreationHelper constructor!");
            
        }
		
		
		/// <summary>
		/// The static method takes the package item as argument 1 and the callback as argument 2;
		/// there is no object argument.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateObject_xlua_st_(RealStatePtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                    // GetObject gives no item if argument 1 is not a PackageItem; that value goes
                    // on to CreateObject without a check here.
                    FairyGUI.PackageItem _item = (FairyGUI.PackageItem)translator.GetObject(L, 1, typeof(FairyGUI.PackageItem));
                    // A script function is wrapped as the callback delegate, so the created object
                    // comes back to the script when creation finishes rather than when this call
                    // returns.
                    FairyGUI.UIPackage.CreateObjectCallback _callback = translator.GetDelegate<FairyGUI.UIPackage.CreateObjectCallback>(L, 2);
                    
					FairyGUI.AsyncCreationHelper.CreateObject( _item, _callback );
                    
                    
                    
                    // Nothing is returned to the script; the result arrives only through the
                    // callback.
                    return 0;
                
            } catch(System.Exception gen_e) {
                // Any exception from reading the arguments or starting creation becomes a script
                // error carrying the exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
