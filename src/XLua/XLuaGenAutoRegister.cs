// Registration of the generated code, as XLua's generator writes it: wraps by type, bridges by interface, DelegateBridge.
using XLua.CSObjectWrap;

namespace XLua
{
    public partial class LuaEnv
    {
        /// <summary>
        /// As a partial void method, calls to it compile away when no body exists; this body is
        /// what ties the generated wraps and bridges to the translator.
        /// </summary>
        partial void RegisterGenerated(ObjectTranslator translator)
        {
            // Each type is paired with its wrap's __Register, which XLua runs only the first time
            // Lua touches that type, so start-up does not pay for every wrap. A type left out of
            // this list is still reachable from Lua through reflection, only more slowly.
            translator.DelayWrapLoader(typeof(BehaviorDesigner.Runtime.BehaviorTree), BehaviorDesignerRuntimeBehaviorTreeWrap.__Register);
            translator.DelayWrapLoader(typeof(BehaviorDesigner.Runtime.ExternalBehaviorTree), BehaviorDesignerRuntimeExternalBehaviorTreeWrap.__Register);
            translator.DelayWrapLoader(typeof(BehaviorDesigner.Runtime.ExternalBehavior), BehaviorDesignerRuntimeExternalBehaviorWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.AlignType), FairyGUIAlignTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.FillType), FairyGUIFillTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.FillUtils), FairyGUIFillUtilsWrap.__Register);
            // IHitTest, IColorGear and IFilter are also registered as interface bridges further
            // down. The wrap serves Lua calls on C# objects of these types, and the bridge serves
            // C# calls on Lua tables cast to them. Dropping either entry removes only that
            // direction.
            translator.DelayWrapLoader(typeof(FairyGUI.IHitTest), FairyGUIIHitTestWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.ObjectType), FairyGUIObjectTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.OverflowType), FairyGUIOverflowTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.PackageItemType), FairyGUIPackageItemTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.TransitionActionType), FairyGUITransitionActionTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.GroupLayoutType), FairyGUIGroupLayoutTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.ChildrenRenderOrder), FairyGUIChildrenRenderOrderWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.PopupDirection), FairyGUIPopupDirectionWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.FitScreen), FairyGUIFitScreenWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.ShutdownType), UnityGameFrameworkRuntimeShutdownTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.DebuggerActiveWindowType), UnityGameFrameworkRuntimeDebuggerActiveWindowTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.ReadWritePathType), UnityGameFrameworkRuntimeReadWritePathTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.AsyncCreationHelper), FairyGUIAsyncCreationHelperWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.TweenPropType), FairyGUITweenPropTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.VertAlignType), FairyGUIVertAlignTypeWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.IColorGear), FairyGUIIColorGearWrap.__Register);
            translator.DelayWrapLoader(typeof(FairyGUI.IFilter), FairyGUIIFilterWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.BoxRangeCheck), GameRuntimeBoxRangeCheckWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.BuffAddOrRemoveSkillResult), GameRuntimeBuffAddOrRemoveSkillResultWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.BytesPacket), GameRuntimeBytesPacketWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.CloseUIFormEventArgs), GameRuntimeCloseUIFormEventArgsWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.ColorUtility), GameRuntimeColorUtilityWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.CreateEntity), GameRuntimeCreateEntityWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.Launcher), GameRuntimeLauncherWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.LoadBehaviorAllCompleteEventArgs), GameRuntimeLoadBehaviorAllCompleteEventArgsWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.LoadBehaviorCompleteEventArgs), GameRuntimeLoadBehaviorCompleteEventArgsWrap.__Register);
            translator.DelayWrapLoader(typeof(Game.Runtime.PlayFannedEffect), GameRuntimePlayFannedEffectWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.SoundGroupHelperBase), UnityGameFrameworkRuntimeSoundGroupHelperBaseWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.SoundHelperBase), UnityGameFrameworkRuntimeSoundHelperBaseWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.DefaultProfilerHelper), UnityGameFrameworkRuntimeDefaultProfilerHelperWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.DefaultResourceHelper), UnityGameFrameworkRuntimeDefaultResourceHelperWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.DefaultSettingHelper), UnityGameFrameworkRuntimeDefaultSettingHelperWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.SettingHelperBase), UnityGameFrameworkRuntimeSettingHelperBaseWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.WWWDownloadAgentHelper), UnityGameFrameworkRuntimeWWWDownloadAgentHelperWrap.__Register);
            translator.DelayWrapLoader(typeof(UnityGameFramework.Runtime.WWWWebRequestAgentHelper), UnityGameFrameworkRuntimeWWWWebRequestAgentHelperWrap.__Register);

            // When a Lua table is converted to one of these interfaces, its creator builds a C#
            // object that forwards each member call to the table. An interface without an entry
            // here cannot take a Lua table through generated code.
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IKeyboard), FairyGUIIKeyboardBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.ITweenListener), FairyGUIITweenListenerBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IUISource), FairyGUIIUISourceBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.ITextColorGear), FairyGUIITextColorGearBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.EMRenderTarget), FairyGUIEMRenderTargetBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IColorGear), FairyGUIIColorGearBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IEventDispatcher), FairyGUIIEventDispatcherBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IFilter), FairyGUIIFilterBridge.__Create);
            translator.AddInterfaceBridgeCreator(typeof(FairyGUI.IHitTest), FairyGUIIHitTestBridge.__Create);

            // Every Lua function converted to a C# delegate gets a DelegateBridge that holds the
            // function's registry reference and this environment.
            translator.SetDelegateBridgeCreator((reference, luaenv) => new DelegateBridge(reference, luaenv));
        }
    }
}
