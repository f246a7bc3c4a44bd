// Stand-in for UnityGameFramework.Runtime's UIComponent: UI groups, form instances, open/close/cover/pause (replacement for UnityGameFramework).
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using GameFramework.UI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class UIComponent : GameFrameworkComponent
    {
        /// <summary>
        /// A group's forms, newest (top) first.
        /// </summary>
        private sealed class UIGroup : IUIGroup
        {
            public readonly List<UIForm> Forms = new List<UIForm>();

            public string Name { get; set; }

            public int Depth { get; set; }

            public Transform Helper { get; set; }

            public bool HasUIForm(int serialId)
            {
                return GetUIForm(serialId) != null;
            }

            public IUIForm GetUIForm(int serialId)
            {
                return Forms.Find(f => f.SerialId == serialId);
            }

            public IUIForm[] GetAllUIForms()
            {
                return Forms.ToArray();
            }

            public void AddUIForm(UIForm uiForm)
            {
                uiForm.Covered = true;
                uiForm.Paused = true;
                Forms.Insert(0, uiForm);
            }

            public void RemoveUIForm(UIForm uiForm)
            {
                if (!Forms.Contains(uiForm))
                {
                    throw new GameFrameworkException("Can not find UI form '" + uiForm.SerialId + "' in UI group '" + Name + "'.");
                }
                if (!uiForm.Covered)
                {
                    uiForm.Covered = true;
                    uiForm.Logic?.InternalCover();
                }
                if (!uiForm.Paused)
                {
                    uiForm.Paused = true;
                    uiForm.Logic?.InternalPause();
                }
                Forms.Remove(uiForm);
            }

            public void RefocusUIForm(UIForm uiForm)
            {
                Forms.Remove(uiForm);
                Forms.Insert(0, uiForm);
            }

            /// <summary>
            /// Depths from the top down; open forms are resumed (a form added or removed is paused); the top form
            /// is revealed, the ones below it covered.
            /// </summary>
            public void Refresh()
            {
                bool cover = false;
                int depth = Forms.Count;
                foreach (UIForm uiForm in Forms.ToArray())
                {
                    if (!Forms.Contains(uiForm))
                    {
                        continue;
                    }
                    uiForm.OnDepthChanged(Depth, depth--);
                    UIFormLogic logic = uiForm.Logic;
                    // Every form, covered or not, is resumed here. UnityGameFramework instead
                    // pauses the forms below one opened with pauseCoveredUIForm, and this stub has
                    // no such parameter. After a Refresh, Update therefore reaches every form of
                    // the group.
                    if (uiForm.Paused)
                    {
                        uiForm.Paused = false;
                        logic?.InternalResume();
                    }
                    if (cover)
                    {
                        if (!uiForm.Covered)
                        {
                            uiForm.Covered = true;
                            logic?.InternalCover();
                        }
                    }
                    else
                    {
                        if (uiForm.Covered)
                        {
                            uiForm.Covered = false;
                            logic?.InternalReveal();
                        }
                        cover = true;
                    }
                }
            }

            public void Update(float elapseSeconds, float realElapseSeconds)
            {
                foreach (UIForm uiForm in Forms.ToArray())
                {
                    if (uiForm.Paused)
                    {
                        break;
                    }
                    if (uiForm != null && uiForm.Logic != null && Forms.Contains(uiForm))
                    {
                        uiForm.Logic.InternalUpdate(elapseSeconds, realElapseSeconds);
                    }
                }
            }
        }

        private sealed class LoadingInfo
        {
            public int SerialId;
            public string AssetName;
            public UIGroup Group;
            public object UserData;
        }

        private readonly List<UIGroup> m_UIGroups = new List<UIGroup>();
        private readonly Dictionary<int, LoadingInfo> m_Loading = new Dictionary<int, LoadingInfo>();
        private readonly HashSet<int> m_Canceled = new HashSet<int>();
        private readonly List<UIForm> m_Pool = new List<UIForm>();
        private int m_Serial;
        private Transform m_InstanceRoot;
        private ResourceComponent m_ResourceComponent;

        protected override void Awake()
        {
            base.Awake();
            ComponentModule<UIComponent>.Register(0, OnFrameworkUpdate, OnFrameworkShutdown);
        }

        private Transform GetInstanceRoot()
        {
            if (m_InstanceRoot == null)
            {
                m_InstanceRoot = new GameObject("UI Form Instances").transform;
                m_InstanceRoot.SetParent(transform);
            }
            return m_InstanceRoot;
        }

        public bool HasUIGroup(string uiGroupName)
        {
            return GetUIGroup(uiGroupName) != null;
        }

        public IUIGroup GetUIGroup(string uiGroupName)
        {
            return string.IsNullOrEmpty(uiGroupName) ? null : m_UIGroups.Find(g => g.Name == uiGroupName);
        }

        /// <summary>
        /// Adds a group with its helper object; false if the name is taken.
        /// </summary>
        public bool AddUIGroup(string uiGroupName, int depth)
        {
            if (string.IsNullOrEmpty(uiGroupName) || HasUIGroup(uiGroupName))
            {
                return false;
            }
            GameObject helper = new GameObject("UI Group - " + uiGroupName);
            helper.transform.SetParent(GetInstanceRoot());
            m_UIGroups.Add(new UIGroup { Name = uiGroupName, Depth = depth, Helper = helper.transform });
            return true;
        }

        public bool HasUIForm(int serialId)
        {
            return GetUIForm(serialId) != null;
        }

        public UIForm GetUIForm(int serialId)
        {
            foreach (UIGroup group in m_UIGroups)
            {
                UIForm uiForm = (UIForm)group.GetUIForm(serialId);
                if (uiForm != null)
                {
                    return uiForm;
                }
            }
            return null;
        }

        public UIForm[] GetAllLoadedUIForms()
        {
            List<UIForm> forms = new List<UIForm>();
            foreach (UIGroup group in m_UIGroups)
            {
                forms.AddRange(group.Forms);
            }
            return forms.ToArray();
        }

        public bool IsLoadingUIForm(int serialId)
        {
            return m_Loading.ContainsKey(serialId);
        }

        /// <summary>
        /// Opens a form from its prefab (the logic is on the prefab) and returns its serial id. A form of the
        /// asset already open in the group is brought to the top instead (OnRefocus) and keeps its id.
        /// A closed instance is reused at once; otherwise the prefab loads on a later update.
        /// </summary>
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData)
        {
            if (string.IsNullOrEmpty(uiFormAssetName))
            {
                throw new GameFrameworkException("UI form asset name is invalid.");
            }
            UIGroup group = (UIGroup)GetUIGroup(uiGroupName);
            if (group == null)
            {
                throw new GameFrameworkException("UI group '" + uiGroupName + "' is not exist.");
            }
            UIForm open = group.Forms.Find(f => f.UIFormAssetName == uiFormAssetName);
            // UnityGameFramework's OpenUIForm always takes a new serial id and opens another
            // instance. This stub instead reuses a form of the same asset already in the group, so
            // two opens of one asset in one group give one form and the same id.
            if (open != null)
            {
                group.RefocusUIForm(open);
                group.Refresh();
                open.Logic?.InternalRefocus(userData);
                return open.SerialId;
            }
            int serialId = ++m_Serial;
            m_Pool.RemoveAll(f => f == null);
            UIForm pooled = m_Pool.Find(f => f.UIFormAssetName == uiFormAssetName);
            if (pooled != null)
            {
                m_Pool.Remove(pooled);
                InternalOpenUIForm(serialId, uiFormAssetName, group, pooled, false, userData);
                return serialId;
            }
            LoadingInfo loading = new LoadingInfo { SerialId = serialId, AssetName = uiFormAssetName, Group = group, UserData = userData };
            m_Loading.Add(serialId, loading);
            GetResourceComponent().LoadAsset(uiFormAssetName, new LoadAssetCallbacks(OnLoadUIFormSuccess, OnLoadUIFormFailure), loading);
            return serialId;
        }

        private void OnLoadUIFormSuccess(string uiFormAssetName, object uiFormAsset, float duration, object userData)
        {
            LoadingInfo loading = (LoadingInfo)userData;
            if (m_Canceled.Remove(loading.SerialId))
            {
                GetResourceComponent().UnloadAsset(uiFormAsset);
                return;
            }
            m_Loading.Remove(loading.SerialId);
            GameObject template = uiFormAsset as GameObject;
            if (template == null)
            {
                Debug.LogError("Open UI form failure, asset '" + uiFormAssetName + "' is not a prefab.");
                return;
            }
            GameObject instance = Object.Instantiate(template);
            instance.name = template.name;
            UIForm uiForm = instance.GetComponent<UIForm>();
            if (uiForm == null)
            {
                uiForm = instance.AddComponent<UIForm>();
            }
            InternalOpenUIForm(loading.SerialId, uiFormAssetName, loading.Group, uiForm, true, loading.UserData);
        }

        private void OnLoadUIFormFailure(string uiFormAssetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            LoadingInfo loading = (LoadingInfo)userData;
            if (m_Canceled.Remove(loading.SerialId))
            {
                return;
            }
            m_Loading.Remove(loading.SerialId);
            Debug.LogError("Open UI form failure, asset name '" + uiFormAssetName + "', status '" + status + "', error message '" + errorMessage + "'.");
        }

        private void InternalOpenUIForm(int serialId, string uiFormAssetName, UIGroup group, UIForm uiForm, bool isNewInstance, object userData)
        {
            uiForm.transform.SetParent(group.Helper);
            uiForm.OnInit(serialId, uiFormAssetName, group, isNewInstance, userData);
            group.AddUIForm(uiForm);
            uiForm.Logic?.InternalOpen(userData);
            group.Refresh();
        }

        public void CloseUIForm(int serialId)
        {
            CloseUIForm(serialId, null);
        }

        /// <summary>
        /// Closes an open form (OnCover/OnPause if needed, OnClose with the user data; the instance is kept
        /// for reuse) or cancels a form still loading.
        /// </summary>
        public void CloseUIForm(int serialId, object userData)
        {
            if (m_Loading.Remove(serialId))
            {
                m_Canceled.Add(serialId);
                return;
            }
            UIForm uiForm = GetUIForm(serialId);
            if (uiForm == null)
            {
                throw new GameFrameworkException("Can not find UI form '" + serialId + "'.");
            }
            CloseUIForm(uiForm, userData);
        }

        private void CloseUIForm(UIForm uiForm, object userData)
        {
            if (uiForm == null)
            {
                throw new GameFrameworkException("UI form is invalid.");
            }
            UIGroup group = (UIGroup)uiForm.UIGroup;
            group.RemoveUIForm(uiForm);
            uiForm.Logic?.InternalClose(userData);
            group.Refresh();
            if (uiForm != null)
            {
                if (uiForm.gameObject.activeSelf)
                {
                    uiForm.gameObject.SetActive(false);
                }
                // The pool is a plain list with no capacity or expiry, so a closed instance stays
                // in the scene, inactive, until OpenUIForm reuses it or it is destroyed.
                // UnityGameFramework keeps closed forms in an object pool that releases them over
                // time.
                m_Pool.Add(uiForm);
            }
        }

        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            foreach (UIGroup group in m_UIGroups.ToArray())
            {
                group.Forms.RemoveAll(f => f == null);
                group.Update(elapseSeconds, realElapseSeconds);
            }
        }

        private void OnFrameworkShutdown()
        {
            // Only the loading bookkeeping is cleared. Open forms are not closed, so their OnClose
            // never runs, whereas UnityGameFramework closes all loaded forms on shutdown.
            m_Loading.Clear();
            m_Canceled.Clear();
        }

        private ResourceComponent GetResourceComponent()
        {
            if (m_ResourceComponent == null)
            {
                m_ResourceComponent = GameEntry.GetComponent<ResourceComponent>();
                if (m_ResourceComponent == null)
                {
                    throw new GameFrameworkException("Resource component is invalid.");
                }
            }
            return m_ResourceComponent;
        }
    }
}
