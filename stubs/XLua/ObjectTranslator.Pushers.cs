// Stand-in for XLua's generated struct and enum pushers of ObjectTranslator (replacement for the XLua runtime).
using System;

namespace XLua
{
    /// <summary>Structs reach Lua as copied values, enums as the interned values the class tables hold.</summary>
    public partial class ObjectTranslator
    {
        public void PushUnityEngineColor(IntPtr L, UnityEngine.Color value)
        {
            // Here the struct goes through PushAny as a boxed copy in a slot userdata. XLua's
            // generated pusher packs the fields into the userdata memory itself.
            PushAny(L, value);
        }

        public void PushUnityEngineVector2(IntPtr L, UnityEngine.Vector2 value)
        {
            PushAny(L, value);
        }

        public void PushUnityEngineVector3(IntPtr L, UnityEngine.Vector3 value)
        {
            PushAny(L, value);
        }

        /// <summary>Writes a changed ref argument back into the Lua value at idx (the boxed copy, or the x/y fields of a table).</summary>
        public void UpdateUnityEngineVector2(IntPtr L, int idx, UnityEngine.Vector2 value)
        {
            // In this stub a table gets its x and y fields rewritten, and any other Lua type is
            // left alone. XLua's generated Update throws for any value that is not its own struct
            // userdata.
            if (LuaDLL.Lua.lua_type(L, idx) == LuaTypes.LUA_TUSERDATA)
            {
                ReplaceObject(L, idx, value);
            }
            else if (LuaDLL.Lua.lua_type(L, idx) == LuaTypes.LUA_TTABLE)
            {
                idx = LuaDLL.Lua.lua_absindex(L, idx);
                LuaDLL.Lua.lua_pushnumber(L, value.x);
                LuaDLL.Lua.lua_setfield(L, idx, "x");
                LuaDLL.Lua.lua_pushnumber(L, value.y);
                LuaDLL.Lua.lua_setfield(L, idx, "y");
            }
        }

        public void PushFairyGUIAlignType(IntPtr L, FairyGUI.AlignType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIFillType(IntPtr L, FairyGUI.FillType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIObjectType(IntPtr L, FairyGUI.ObjectType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIOverflowType(IntPtr L, FairyGUI.OverflowType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIPackageItemType(IntPtr L, FairyGUI.PackageItemType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUITweenPropType(IntPtr L, FairyGUI.TweenPropType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIVertAlignType(IntPtr L, FairyGUI.VertAlignType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUITransitionActionType(IntPtr L, FairyGUI.TransitionActionType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIGroupLayoutType(IntPtr L, FairyGUI.GroupLayoutType value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIChildrenRenderOrder(IntPtr L, FairyGUI.ChildrenRenderOrder value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIPopupDirection(IntPtr L, FairyGUI.PopupDirection value)
        {
            PushAny(L, value);
        }

        public void PushFairyGUIFitScreen(IntPtr L, FairyGUI.FitScreen value)
        {
            PushAny(L, value);
        }

        public void PushUnityGameFrameworkRuntimeShutdownType(IntPtr L, UnityGameFramework.Runtime.ShutdownType value)
        {
            PushAny(L, value);
        }

        public void PushUnityGameFrameworkRuntimeDebuggerActiveWindowType(IntPtr L, UnityGameFramework.Runtime.DebuggerActiveWindowType value)
        {
            PushAny(L, value);
        }

        public void PushUnityGameFrameworkRuntimeReadWritePathType(IntPtr L, UnityGameFramework.Runtime.ReadWritePathType value)
        {
            PushAny(L, value);
        }
    }
}
