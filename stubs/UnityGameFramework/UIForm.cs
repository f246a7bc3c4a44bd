// Stand-in for UnityGameFramework.Runtime's UIForm and UIFormLogic (replacement for UnityGameFramework).
using GameFramework.UI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The form on an opened instance: serial id, asset, group, depth and the logic found on the prefab.
    /// </summary>
    public sealed class UIForm : MonoBehaviour, IUIForm
    {
        private UIFormLogic m_UIFormLogic;

        public int SerialId { get; private set; }

        public string UIFormAssetName { get; private set; }

        public IUIGroup UIGroup { get; private set; }

        public int DepthInUIGroup { get; private set; }

        public UIFormLogic Logic
        {
            get { return m_UIFormLogic; }
        }

        internal bool Covered { get; set; }

        internal bool Paused { get; set; }

        internal void OnInit(int serialId, string uiFormAssetName, IUIGroup uiGroup, bool isNewInstance, object userData)
        {
            SerialId = serialId;
            UIFormAssetName = uiFormAssetName;
            UIGroup = uiGroup;
            DepthInUIGroup = 0;
            if (!isNewInstance)
            {
                return;
            }
            m_UIFormLogic = GetComponent<UIFormLogic>();
            if (m_UIFormLogic == null)
            {
                Debug.LogError("UI form '" + uiFormAssetName + "' can not get UI form logic.");
                return;
            }
            m_UIFormLogic.InternalInit(userData);
        }

        internal void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
            DepthInUIGroup = depthInUIGroup;
            if (m_UIFormLogic != null)
            {
                m_UIFormLogic.InternalDepthChanged(uiGroupDepth, depthInUIGroup);
            }
        }
    }

    public abstract class UIFormLogic : MonoBehaviour
    {
        private UIForm m_UIForm;
        private Transform m_CachedTransform;
        private int m_OriginalLayer;

        public UIForm UIForm
        {
            get
            {
                if (m_UIForm == null)
                {
                    m_UIForm = GetComponent<UIForm>();
                }
                return m_UIForm;
            }
        }

        public bool Available { get; private set; }

        public bool Visible
        {
            get { return Available && gameObject.activeSelf; }
            set
            {
                if (Available && gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }

        public Transform CachedTransform
        {
            get { return m_CachedTransform; }
        }

        protected virtual void OnInit(object userData)
        {
            m_CachedTransform = transform;
            m_UIForm = GetComponent<UIForm>();
            m_OriginalLayer = gameObject.layer;
        }

        protected virtual void OnOpen(object userData)
        {
            Available = true;
            Visible = true;
        }

        protected virtual void OnClose(object userData)
        {
            if (this == null)
            {
                return;
            }
            // Only the root object gets its original layer back. UnityGameFramework sets the layer
            // on the whole hierarchy, so in this stub, child layers changed while the form was
            // open stay changed.
            gameObject.layer = m_OriginalLayer;
            Visible = false;
            Available = false;
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnCover()
        {
        }

        protected virtual void OnReveal()
        {
        }

        protected virtual void OnRefocus(object userData)
        {
        }

        protected virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        protected virtual void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
        }

        internal void InternalInit(object userData) { OnInit(userData); }

        internal void InternalOpen(object userData) { OnOpen(userData); }

        internal void InternalClose(object userData) { OnClose(userData); }

        internal void InternalPause() { OnPause(); }

        internal void InternalResume() { OnResume(); }

        internal void InternalCover() { OnCover(); }

        internal void InternalReveal() { OnReveal(); }

        internal void InternalRefocus(object userData) { OnRefocus(userData); }

        internal void InternalUpdate(float elapseSeconds, float realElapseSeconds) { OnUpdate(elapseSeconds, realElapseSeconds); }

        internal void InternalDepthChanged(int uiGroupDepth, int depthInUIGroup) { OnDepthChanged(uiGroupDepth, depthInUIGroup); }
    }
}
