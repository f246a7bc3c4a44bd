/*
 * Exposes Game.Runtime.PlayFannedEffect to Lua through xLua. __Register builds an instance
 * metatable holding six methods, eight getters and eight setters, then a class table whose
 * constructor is __CreateInstance. Each callback looks up the ObjectTranslator for the calling Lua
 * state, reads the receiver from stack slot 1 and any arguments from the following slots, calls
 * into the C# object, pushes results and returns how many values it pushed. Every callback catches
 * C# exceptions and turns them into Lua errors with luaL_error, so they are not thrown through the
 * native Lua call.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    public class GameRuntimePlayFannedEffectWrap
    {
        /// <summary>
        /// Run once per Lua state when the type is first needed. It fills the object-side tables
        /// (instance methods and field accessors) before the class-side table. Both halves run
        /// inside the same Begin/End pairs, so each pair must stay balanced.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Game.Runtime.PlayFannedEffect);
            // The counts 6, 8 and 8 equal the number of METHOD_IDX, GETTER_IDX and SETTER_IDX
            // registrations below. Keep them in step with those lines when a member is added or
            // removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 6, 8, 8, -1);
            // Each name registered here is the key Lua uses after a colon call, so
            // obj:GetDistancePoint(a, d) lands in _m_GetDistancePoint with obj in slot 1.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetDistancePoint", _m_GetDistancePoint);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnAwake", _m_OnAwake);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnStart", _m_OnStart);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnEnd", _m_OnEnd);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnReset", _m_OnReset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnUpdate", _m_OnUpdate);
            // Getters are looked up when Lua reads a field, as in obj.ViewAngle. The callback gets
            // the object in slot 1 and must push exactly one value.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "targetGroups", _g_get_targetGroups);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ViewAngle", _g_get_ViewAngle);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Count", _g_get_Count);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ArriveDistance", _g_get_ArriveDistance);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MoveSpeed", _g_get_MoveSpeed);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "distance", _g_get_distance);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "effectData", _g_get_effectData);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsAcross", _g_get_IsAcross);
            // Every field registered as a getter is also registered here as a setter, so Lua can
            // both read and assign all eight. On obj.Count = v, the object is in slot 1 and v is
            // in slot 2.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "targetGroups", _s_set_targetGroups);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ViewAngle", _s_set_ViewAngle);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Count", _s_set_Count);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ArriveDistance", _s_set_ArriveDistance);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MoveSpeed", _s_set_MoveSpeed);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "distance", _s_set_distance);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "effectData", _s_set_effectData);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsAcross", _s_set_IsAcross);
            // Passes null for every extra indexer hook, so member access goes through only the
            // method, getter and setter tables filled above.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The class table gets __CreateInstance as its creator and declares zero static
            // getters and setters. Calling the class from Lua therefore only constructs objects.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    Game.Runtime.PlayFannedEffect created = new Game.Runtime.PlayFannedEffect();
                    // The new object is handed to the translator, which gives Lua a reference to
                    // it. Returning 1 tells Lua that one result, the instance, is on the stack.
                    translator.Push(L, created);
                    return 1;
                }
            }
            catch (System.Exception e)
            {
                // Reached if the constructor throws. The exception text, including its stack trace
                // from ToString, becomes the Lua error message. luaL_error does not return
                // normally; the return exists only to satisfy the signature.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            // Reached for any argument count other than zero, so extra constructor arguments are
            // rejected rather than ignored.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to Game.Runtime.PlayFannedEffect constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetDistancePoint(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // lua_tonumber yields 0 for values it cannot convert, so a nil or non-numeric
                // argument is passed as 0 instead of raising an error. Numeric strings such as
                // "30" convert to 30. The double result is narrowed to float.
                float angle = (float)LuaDLL.Lua.lua_tonumber(L, 2);
                float distance = (float)LuaDLL.Lua.lua_tonumber(L, 3);
                UnityEngine.Vector3 point =
                    self.GetDistancePoint(angle, distance);
                // The Vector3 result goes through the translator's dedicated Vector3 push instead
                // of the generic Push used elsewhere in this class.
                translator.PushUnityEngineVector3(L, point);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnAwake(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.OnAwake();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnStart(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.OnStart();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnEnd(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.OnEnd();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnReset(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.OnReset();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnUpdate(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                var status = self.OnUpdate();
                // Returning 1 means the Lua caller receives that status as the single result of
                // obj:OnUpdate().
                translator.Push(L, status);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_targetGroups(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // targetGroups is a SharedStringList. The field object itself is pushed as it
                // currently stands, including null if the field was never set.
                translator.Push(L, self.targetGroups);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ViewAngle(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // ViewAngle holds a SharedFloat object, so Lua receives that object rather than a
                // plain number. Lua code must go through the object's own members to reach the
                // float.
                translator.Push(L, self.ViewAngle);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Count(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // Count is a SharedInt, pushed the same way as the float-valued fields.
                translator.Push(L, self.Count);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ArriveDistance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.ArriveDistance);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_MoveSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.MoveSpeed);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_distance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.distance);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_effectData(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // effectData is a Game.Runtime.SharedEntityData, the only field whose type comes
                // from the game namespace. All the others use BehaviorDesigner.Runtime shared
                // types.
                translator.Push(L, self.effectData);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_IsAcross(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.IsAcross);
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_targetGroups(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.targetGroups = (BehaviorDesigner.Runtime.SharedStringList)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedStringList));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ViewAngle(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // ViewAngle, ArriveDistance, MoveSpeed and distance all take a SharedFloat.
                // Assigning a plain Lua number here goes through GetObject's conversion to
                // SharedFloat rather than through lua_tonumber.
                self.ViewAngle = (BehaviorDesigner.Runtime.SharedFloat)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedFloat));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_Count(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // Count expects a SharedInt, so the conversion target differs from the
                // float-valued setters even though the call shape is the same.
                self.Count = (BehaviorDesigner.Runtime.SharedInt)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedInt));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ArriveDistance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // Same SharedFloat conversion as ViewAngle. A failed conversion leaves the current
                // ArriveDistance in place, because the assignment never runs.
                self.ArriveDistance = (BehaviorDesigner.Runtime.SharedFloat)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedFloat));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_MoveSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.MoveSpeed = (BehaviorDesigner.Runtime.SharedFloat)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedFloat));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_distance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                self.distance = (BehaviorDesigner.Runtime.SharedFloat)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedFloat));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_effectData(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // effectData is converted to Game.Runtime.SharedEntityData. Changing that field's
                // type requires updating both the typeof argument and the cast here.
                self.effectData = (Game.Runtime.SharedEntityData)translator.GetObject(L, 2, typeof(Game.Runtime.SharedEntityData));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_IsAcross(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Game.Runtime.PlayFannedEffect self = (Game.Runtime.PlayFannedEffect)translator.FastGetCSObj(L, 1);
                // IsAcross takes a SharedBool. As with the other setters, the whole SharedBool
                // reference is replaced rather than its inner value being updated, so any other
                // holder of the old object keeps seeing the old one.
                self.IsAcross = (BehaviorDesigner.Runtime.SharedBool)translator.GetObject(L, 2, typeof(BehaviorDesigner.Runtime.SharedBool));
            }
            catch (System.Exception e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
