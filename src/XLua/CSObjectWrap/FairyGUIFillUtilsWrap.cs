/*
 * Exposes the static fill routines of FairyGUI.FillUtils to Lua through xLua. __Register builds a
 * class table holding five static functions and a constructor callback, and no instance members.
 * Each callback reads its arguments from fixed Lua stack slots, converts them with the
 * ObjectTranslator found for that Lua state, and calls the matching FillUtils method. It then
 * pushes nothing back and returns zero results. Any C# exception thrown along the way becomes a
 * Lua error whose message holds the exception text.
 */
using System;
using UnityEngine;
using XLua;
using FairyGUI;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    public class FairyGUIFillUtilsWrap
    {
        public FairyGUIFillUtilsWrap() { }
        public static void __Register(System.IntPtr L)
        {
            var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            var type = typeof(FairyGUI.FillUtils);
            // The zero counts give the object metatable no instance methods, getters or setters,
            // so an instance created from Lua carries no callable members.
            XLua.Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            XLua.Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The value 6 is the size hint for the class table; the five functions registered
            // below, plus the constructor passed here, fill it.
            XLua.Utils.BeginClassRegister(type, L, __CreateInstance, 6, 0, 0);
            XLua.Utils.RegisterFunc(L, XLua.Utils.CLS_IDX, "FillHorizontal", _m_FillHorizontal_xlua_st_);
            XLua.Utils.RegisterFunc(L, XLua.Utils.CLS_IDX, "FillVertical", _m_FillVertical_xlua_st_);
            XLua.Utils.RegisterFunc(L, XLua.Utils.CLS_IDX, "FillRadial90", _m_FillRadial90_xlua_st_);
            XLua.Utils.RegisterFunc(L, XLua.Utils.CLS_IDX, "FillRadial180", _m_FillRadial180_xlua_st_);
            XLua.Utils.RegisterFunc(L, XLua.Utils.CLS_IDX, "FillRadial360", _m_FillRadial360_xlua_st_);
            // Must come after every RegisterFunc call, because it closes the class table that
            // those calls populate.
            XLua.Utils.EndClassRegister(type, L, translator);
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                // The stack must hold exactly one value, the one supplied by the call itself, so
                // FillUtils() with any extra Lua argument falls through to the invalid-arguments
                // error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var gen_ret = new FairyGUI.FillUtils();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                // Converts a failure inside the constructor or the push into a Lua error instead
                // of letting the exception cross the native boundary.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached whenever the argument count is not one.
            return LuaAPI.luaL_error(L, "invalid arguments to FairyGUI.FillUtils constructor!");
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FillHorizontal_xlua_st_(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.OriginHorizontal _origin;
                // Slot 1 holds the origin enum.
                translator.Get(L, 1, out _origin);
                // lua_tonumber yields 0 for a value that is not a number, so a missing amount
                // becomes 0 rather than an error; the double is narrowed to float.
                float _amount = (float)LuaAPI.lua_tonumber(L, 2);
                // Slots 3 and 4 hold the original and new rectangles, read through the
                // translator's struct path.
                UnityEngine.Rect _origRect;translator.Get<UnityEngine.Rect>(L, 3, out _origRect);
                UnityEngine.Rect _newRect;translator.Get<UnityEngine.Rect>(L, 4, out _newRect);
                // Slots 5 and 6 hold the vertex and UV arrays; the cast throws if the translator
                // returns an object of another type, and that exception is caught below.
                UnityEngine.Vector3[] _vertices = (UnityEngine.Vector3[])translator.GetObject(L, 5, typeof(UnityEngine.Vector3[]));
                UnityEngine.Vector2[] _uv = (UnityEngine.Vector2[])translator.GetObject(L, 6, typeof(UnityEngine.Vector2[]));
                // Argument order must match the FillUtils signature: origin, amount, original
                // rect, new rect, vertices, uv.
                FairyGUI.FillUtils.FillHorizontal( _origin, _amount, _origRect, _newRect, _vertices, _uv);
                // No value is pushed, so Lua receives nothing from this call.
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FillVertical_xlua_st_(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.OriginVertical _origin;
                // Same layout as FillHorizontal, but slot 1 must convert to OriginVertical.
                translator.Get(L, 1, out _origin);
                float _amount = (float)LuaAPI.lua_tonumber(L, 2);
                UnityEngine.Rect _origRect;translator.Get<UnityEngine.Rect>(L, 3, out _origRect);
                UnityEngine.Rect _newRect;translator.Get<UnityEngine.Rect>(L, 4, out _newRect);
                UnityEngine.Vector3[] _vertices = (UnityEngine.Vector3[])translator.GetObject(L, 5, typeof(UnityEngine.Vector3[]));
                UnityEngine.Vector2[] _uv = (UnityEngine.Vector2[])translator.GetObject(L, 6, typeof(UnityEngine.Vector2[]));
                FairyGUI.FillUtils.FillVertical( _origin, _amount, _origRect, _newRect, _vertices, _uv);
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FillRadial90_xlua_st_(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.Origin90 _origin;
                translator.Get(L, 1, out _origin);
                float _amount = (float)LuaAPI.lua_tonumber(L, 2);
                // lua_toboolean is false only for nil and false, so a Lua 0 or an empty string
                // still means clockwise.
                bool _clockwise = LuaAPI.lua_toboolean(L, 3);
                // Because clockwise occupies slot 3, both rectangles shift to slots 4 and 5, and
                // the arrays to 6 and 7.
                UnityEngine.Rect _origRect;translator.Get<UnityEngine.Rect>(L, 4, out _origRect);
                UnityEngine.Rect _newRect;translator.Get<UnityEngine.Rect>(L, 5, out _newRect);
                UnityEngine.Vector3[] _vertices = (UnityEngine.Vector3[])translator.GetObject(L, 6, typeof(UnityEngine.Vector3[]));
                UnityEngine.Vector2[] _uv = (UnityEngine.Vector2[])translator.GetObject(L, 7, typeof(UnityEngine.Vector2[]));
                // Passes clockwise between amount and the rectangles, matching the seven-parameter
                // radial signature.
                FairyGUI.FillUtils.FillRadial90( _origin, _amount, _clockwise, _origRect, _newRect, _vertices, _uv);
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FillRadial180_xlua_st_(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.Origin180 _origin;
                // Slot 1 must convert to Origin180; the remaining slots follow the same layout as
                // FillRadial90.
                translator.Get(L, 1, out _origin);
                float _amount = (float)LuaAPI.lua_tonumber(L, 2);
                // As in FillRadial90, any value other than nil or false counts as true.
                bool _clockwise = LuaAPI.lua_toboolean(L, 3);
                UnityEngine.Rect _origRect;translator.Get<UnityEngine.Rect>(L, 4, out _origRect);
                UnityEngine.Rect _newRect;translator.Get<UnityEngine.Rect>(L, 5, out _newRect);
                UnityEngine.Vector3[] _vertices = (UnityEngine.Vector3[])translator.GetObject(L, 6, typeof(UnityEngine.Vector3[]));
                UnityEngine.Vector2[] _uv = (UnityEngine.Vector2[])translator.GetObject(L, 7, typeof(UnityEngine.Vector2[]));
                FairyGUI.FillUtils.FillRadial180( _origin, _amount, _clockwise, _origRect, _newRect, _vertices, _uv);
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FillRadial360_xlua_st_(RealStatePtr L)
        {
            try
            {
                var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.Origin360 _origin;
                // Slot 1 must convert to Origin360; amount, clockwise, rectangles and arrays keep
                // the radial layout of slots 2 to 7.
                translator.Get(L, 1, out _origin);
                float _amount = (float)LuaAPI.lua_tonumber(L, 2);
                bool _clockwise = LuaAPI.lua_toboolean(L, 3);
                UnityEngine.Rect _origRect;translator.Get<UnityEngine.Rect>(L, 4, out _origRect);
                UnityEngine.Rect _newRect;translator.Get<UnityEngine.Rect>(L, 5, out _newRect);
                UnityEngine.Vector3[] _vertices = (UnityEngine.Vector3[])translator.GetObject(L, 6, typeof(UnityEngine.Vector3[]));
                UnityEngine.Vector2[] _uv = (UnityEngine.Vector2[])translator.GetObject(L, 7, typeof(UnityEngine.Vector2[]));
                // Returns zero results like the other fill wrappers; the catch below maps any
                // thrown exception to a Lua error.
                FairyGUI.FillUtils.FillRadial360( _origin, _amount, _clockwise, _origRect, _newRect, _vertices, _uv);
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
