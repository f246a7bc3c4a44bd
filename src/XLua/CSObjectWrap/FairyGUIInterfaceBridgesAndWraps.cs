/*
 * Lets Lua tables stand in for the FairyGUI interfaces IColorGear, IEventDispatcher, IFilter and
 * IHitTest, and exposes the IColorGear and IFilter members to Lua. Each Bridge class holds a Lua
 * table reference through LuaBase. Each of its interface members looks up the field of the same
 * name on that table and reads it, writes it or calls it on the shared Lua state, passing the
 * table as self for calls. Each Wrap class goes the other way: __Register puts static callbacks
 * into the type's Lua registration, so Lua code can read, write and call members of C# objects
 * that implement the interface. Those callbacks take the object from stack slot 1 and turn any C#
 * exception into a Lua error.
 */
using System;
using XLua;
using UnityEngine;
using FairyGUI;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Backs IColorGear with a Lua table, so that table's "color" field acts as the gear's color.
    /// </summary>
    public class FairyGUIIColorGearBridge : LuaBase, FairyGUI.IColorGear
    {
        public FairyGUIIColorGearBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>
        /// Builds a bridge around an existing Lua table reference in the given environment.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIIColorGearBridge(reference, luaenv);
        }

        public UnityEngine.Color color
        {
            get
            {
                // Stack trace from a saved top T: the table goes to T+1 and the key to T+2. The
                // protected get replaces the key with the value, so the value sits at -1 and the
                // table at -2.
                var L = luaEnv.L;
                var top = LuaAPI.lua_gettop(L);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "color");
                // On failure, the saved top is passed so the error can be reported against the
                // stack as it was before this getter ran.
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(top);
                UnityEngine.Color __cl_gen_ret;
                translator.Get(L, -1, out __cl_gen_ret);
                // Pops both the fetched value and the table, which leaves the stack at its saved
                // height.
                LuaAPI.lua_pop(L, 2);
                return __cl_gen_ret;
            }
            set
            {
                var L = luaEnv.L;
                var top = LuaAPI.lua_gettop(L);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "color");
                // Stack is now table, key, value. The table is therefore at -3 when the protected
                // set runs.
                translator.PushUnityEngineColor(L, value);

                if (0 != LuaAPI.xlua_psettable(L, -3))
                    luaEnv.ThrowExceptionFromError(top);
                // The set consumes the key and the value, so only the table is left to pop.
                LuaAPI.lua_pop(L, 1);
            }
        }
    }

    /// <summary>
    /// Exposes IColorGear's color property to Lua as a getter and a setter on the interface type.
    /// </summary>
    public class FairyGUIIColorGearWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.IColorGear);

            // The trailing counts line up with what is registered below (no methods, one getter,
            // one setter), so they must change whenever entries are added or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 1, 1);

            Utils.RegisterFunc(L, Utils.GETTER_IDX, "color", _g_get_color);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "color", _s_set_color);


            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);

            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Raises a Lua error whenever Lua tries to construct the interface type, because an
        /// interface cannot be instantiated.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {

            return LuaAPI.luaL_error(L, "FairyGUI.IColorGear does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_color(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the C# object the property was accessed on (self). It is cast to
                // the interface, so a non-matching object ends up in the catch below.
                FairyGUI.IColorGear gen_to_be_invoked = (FairyGUI.IColorGear)translator.FastGetCSObj(L, 1);


                translator.PushUnityEngineColor(L, gen_to_be_invoked.color);
            }
            catch (System.Exception gen_e)
            {
                // Converts any C# failure, including a bad cast, into a Lua error that carries the
                // exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // One value, the color, was pushed for Lua.
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_color(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.IColorGear gen_to_be_invoked = (FairyGUI.IColorGear)translator.FastGetCSObj(L, 1);

                UnityEngine.Color gen_value;
                // For a setter, slot 1 is the object and slot 2 is the new value coming from Lua.
                translator.Get(L, 2, out gen_value);
                gen_to_be_invoked.color = gen_value;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // A setter returns nothing to Lua.
            return 0;
        }
    }

    /// <summary>
    /// Backs IEventDispatcher with a Lua table. Each method calls the table's function of the same
    /// name with the table as its first argument.
    /// </summary>
    public class FairyGUIIEventDispatcherBridge : LuaBase, FairyGUI.IEventDispatcher
    {
        public FairyGUIIEventDispatcherBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIIEventDispatcherBridge(reference, luaenv);
        }

        /// <summary>
        /// Calls the Lua table's AddEventListener(self, strType, callback). Every bridge method
        /// uses the same stack layout, described here once.
        /// </summary>
        public void AddEventListener(string strType, FairyGUI.EventCallback0 callback)
        {
            var L = luaEnv.L;

            // The error handler sits at slot E (errFunc). Everything this method pushes lies above
            // E, and E-1 is the height to restore at the end.
            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "AddEventListener");
            // After the get, the table is at E+1 and the looked-up value is at E+2.
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // A missing or non-function field is reported by pushing a message and throwing,
            // rather than by calling into Lua.
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function AddEventListener");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            // Copies the table above the function and then removes the original. This leaves the
            // function at E+1 and self at E+2, which is the order pcall needs.
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushstring(L, strType);
            translator.Push(L, callback);
            
            // Three arguments: self, the event type string and the callback. No results are kept.
            // E is passed as the message handler.
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Drops everything down to below E, including the error handler itself, so the
            // caller's stack is back to how it was.
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Same call as the EventCallback0 overload. Only the delegate type pushed to Lua differs,
        /// and Lua sees a single AddEventListener field for both.
        /// </summary>
        public void AddEventListener(string strType, FairyGUI.EventCallback1 callback)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "AddEventListener");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function AddEventListener");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushstring(L, strType);
            translator.Push(L, callback);
            
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Calls the table's RemoveEventListener(self, strType, callback) using the same stack
        /// layout as AddEventListener.
        /// </summary>
        public void RemoveEventListener(string strType, FairyGUI.EventCallback0 callback)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "RemoveEventListener");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function RemoveEventListener");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushstring(L, strType);
            translator.Push(L, callback);
            
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Overload for EventCallback1 that otherwise matches the one above.
        /// </summary>
        public void RemoveEventListener(string strType, FairyGUI.EventCallback1 callback)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "RemoveEventListener");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function RemoveEventListener");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            LuaAPI.lua_pushstring(L, strType);
            translator.Push(L, callback);
            
            int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Calls the table's DispatchEvent(self, context) and returns its single result as a bool.
        /// </summary>
        public bool DispatchEvent(FairyGUI.EventContext context)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "DispatchEvent");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function DispatchEvent");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            translator.Push(L, context);
            
            // Two arguments (self and context) and exactly one result. That result lands at E+1,
            // where the function was.
            int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Lua truthiness applies: nil or false give false, and any other value gives true.
            bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
    }

    /// <summary>
    /// Backs IFilter with a Lua table. It provides Update and Dispose calls and a target property.
    /// </summary>
    public class FairyGUIIFilterBridge : LuaBase, FairyGUI.IFilter
    {
        public FairyGUIIFilterBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIIFilterBridge(reference, luaenv);
        }

        /// <summary>
        /// Calls the table's Update with only self, so the argument count is 1.
        /// </summary>
        public void Update()
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "Update");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function Update");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Calls the table's Dispose with only self, following the same pattern as Update.
        /// </summary>
        public void Dispose()
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "Dispose");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function Dispose");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            
            int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }

        public FairyGUI.DisplayObject target
        {
            get
            {
                var L = luaEnv.L;
                var top = LuaAPI.lua_gettop(L);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "target");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    luaEnv.ThrowExceptionFromError(top);
                // The field's value is converted back to a DisplayObject by the translator and
                // cast. The value and the table are then popped.
                FairyGUI.DisplayObject __cl_gen_ret = (FairyGUI.DisplayObject)translator.GetObject(L, -1, typeof(FairyGUI.DisplayObject));
                LuaAPI.lua_pop(L, 2);
                return __cl_gen_ret;
            }
            set
            {
                var L = luaEnv.L;
                var top = LuaAPI.lua_gettop(L);
                var translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "target");
                // Stack is now table, key, value, matching the color setter. The set leaves only
                // the table to pop.
                translator.Push(L, value);

                if (0 != LuaAPI.xlua_psettable(L, -3))
                    luaEnv.ThrowExceptionFromError(top);
                LuaAPI.lua_pop(L, 1);
            }
        }
    }

    /// <summary>
    /// Exposes IFilter to Lua: Update and Dispose as methods, and target as a getter and a setter.
    /// </summary>
    public class FairyGUIIFilterWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(FairyGUI.IFilter);

            // Counts again match the entries below: two methods, one getter and one setter.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 1, 1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);

            Utils.RegisterFunc(L, Utils.GETTER_IDX, "target", _g_get_target);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "target", _s_set_target);


            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {

            return LuaAPI.luaL_error(L, "FairyGUI.IFilter does not have a constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Update(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.IFilter gen_to_be_invoked = (FairyGUI.IFilter)translator.FastGetCSObj(L, 1);
            
                
                // Runs the C# object's Update. It returns no values to Lua.
                gen_to_be_invoked.Update(  );
                
                

                return 0;
            }
            catch(System.Exception gen_e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Dispose(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.IFilter gen_to_be_invoked = (FairyGUI.IFilter)translator.FastGetCSObj(L, 1);
            
                
                // Runs the C# object's Dispose on the object taken from slot 1.
                gen_to_be_invoked.Dispose(  );
                
                

                return 0;
            }
            catch(System.Exception gen_e) 
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_target(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.IFilter gen_to_be_invoked = (FairyGUI.IFilter)translator.FastGetCSObj(L, 1);


                // Pushes the current target, or whatever the translator produces for null, as the
                // single return value.
                translator.Push(L, gen_to_be_invoked.target);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_target(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                FairyGUI.IFilter gen_to_be_invoked = (FairyGUI.IFilter)translator.FastGetCSObj(L, 1);

                // Slot 2 is converted to a DisplayObject and assigned as the new target.
                gen_to_be_invoked.target = (FairyGUI.DisplayObject)translator.GetObject(L, 2, typeof(FairyGUI.DisplayObject));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }

    /// <summary>
    /// Backs IHitTest with a Lua table, routing SetEnabled and HitTest to the table's functions.
    /// </summary>
    public class FairyGUIIHitTestBridge : LuaBase, FairyGUI.IHitTest
    {
        public FairyGUIIHitTestBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new FairyGUIIHitTestBridge(reference, luaenv);
        }

        public void SetEnabled(bool value)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "SetEnabled");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function SetEnabled");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            // Pushes the flag as a Lua boolean after self, so the call has two arguments.
            LuaAPI.lua_pushboolean(L, value);
            
            int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            LuaAPI.lua_settop(L, errFunc - 1);
        }
        /// <summary>
        /// Calls the table's HitTest(self, container, localPoint). The Lua function returns the hit
        /// flag and a possibly changed point, and the new point is written back through the ref
        /// parameter.
        /// </summary>
        public bool HitTest(FairyGUI.Container container, ref UnityEngine.Vector2 localPoint)
        {
            var L = luaEnv.L;

            var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            var translator = luaEnv.translator;
            LuaAPI.lua_getref(L, luaReference);
            LuaAPI.xlua_pushasciistring(L, "HitTest");
            if (0 != LuaAPI.xlua_pgettable(L, -2))
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            if (!LuaAPI.lua_isfunction(L, -1))
            {
                LuaAPI.xlua_pushasciistring(L, "no such function HitTest");
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            }
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_remove(L, -3);
            translator.Push(L, container);
            // The Vector2 is pushed as a value. Lua cannot change the caller's variable in place,
            // which is why the point comes back as a second result.
            translator.PushUnityEngineVector2(L, localPoint);
            
            // Three arguments and exactly two results: the hit bool at E+1 and the point at E+2.
            int __gen_error = LuaAPI.lua_pcall(L, 3, 2, errFunc);
            if (__gen_error != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
            // Reads the returned point before the stack is reset. For example, a returned (5, 7)
            // replaces the caller's localPoint.
            translator.Get(L, errFunc + 2, out localPoint);
            bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
            // Clears both results and the error handler to restore the caller's stack height.
            LuaAPI.lua_settop(L, errFunc - 1);
            return __gen_ret;
        }
    }
}
