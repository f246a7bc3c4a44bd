/*
 * Exposes the static helpers of Game.Runtime.ColorUtility to Lua as class-table functions, and Lua
 * cannot create instances of it. Static calls pass no receiver, so both callbacks read their
 * arguments from slot 1 onward. C# exceptions are turned into Lua errors.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    
    public class GameRuntimeColorUtilityWrap
    {
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.ColorUtility);
            // All instance counts are zero because only static members are exposed, leaving the
            // object table empty.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "HexToColor", _m_HexToColor_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ParticleColor", _m_ParticleColor_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            // Lua's constructor call fails here whatever arguments it passes.
            return LuaDLL.Lua.luaL_error(L, "Game.Runtime.ColorUtility does not have a constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HexToColor_xlua_st_(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                {
                    // Static functions are called as ColorUtility.HexToColor(hex), so the string
                    // sits at slot 1, not slot 2.
                    string hex = LuaAPI.lua_tostring(L, 1);
                    
                    UnityEngine.Color gen_ret = Game.Runtime.ColorUtility.HexToColor( hex );
                    // The Color result goes through the translator's dedicated UnityEngine.Color
                    // push and is the one value returned.
                    translator.PushUnityEngineColor(L, gen_ret);
                    
                        
                    
                        
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ParticleColor_xlua_st_(System.IntPtr L)
        {
            
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                {
                    // The target object comes first and the color string second, matching
                    // ParticleColor's parameter order; nothing is pushed back, so zero results are
                    // returned.
                    UnityEngine.GameObject parentNode = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                    string colorStr = LuaAPI.lua_tostring(L, 2);
                    
                    Game.Runtime.ColorUtility.ParticleColor( parentNode, colorStr );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
