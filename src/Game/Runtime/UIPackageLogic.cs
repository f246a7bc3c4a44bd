/*
 * A UI form logic with no behaviour of its own: every override only calls the base UIFormLogic
 * implementation.
 */
using FairyGUI;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;

namespace Game.Runtime
{
    /// <summary>
    /// It loads no script and tracks no windows, entities, videos or timers, so a form using it
    /// gets only what the base class provides.
    /// </summary>
    public class UIPackageLogic : UIFormLogic
    {
        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        protected override void OnCover()
        {
            base.OnCover();
        }

        protected override void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
            base.OnDepthChanged(uiGroupDepth, depthInUIGroup);
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnRefocus(object userData)
        {
            base.OnRefocus(userData);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnReveal()
        {
            base.OnReveal();
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }
    }
}
