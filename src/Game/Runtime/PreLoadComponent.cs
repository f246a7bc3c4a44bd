/*
 * Preloads a batch of assets and keeps them for later lookup. Names are queued with AddPreLoad
 * while the component is idle. StartPreLoad then issues one LoadAsset per name with shared
 * callbacks and marks the component busy. Each success or failure removes the name from the queue,
 * stores the asset (null on failure), bumps the count and fires PreLoadCompleteEventArgs. When the
 * count reaches the total, PreLoadAllCompleteEventArgs fires and the component is idle again.
 */
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using System.Collections.Generic;

namespace Game.Runtime
{
    public class PreLoadComponent : GameFrameworkComponent
    {
        private EventComponent m_EventComponent;
        private ResourceComponent m_ResourceComponent;
        private int LoadProgressCount = 0;//已经加载的数量
        private int MaxLoadProgressCount = 0;//需要加载的数量
        /// <summary>
        /// Guards AddPreLoad and StartPreLoad so the queue and counters are not changed in the
        /// middle of a batch.
        /// </summary>
        private int State = 0;//0: 空闲中/ 没预加载中 1:正在预加载中
        private Dictionary<string,object> PreAssets = new Dictionary<string, object>();
        private List<string> loadFileList = new List<string>();

        protected override void Awake()
        {
            base.Awake();
        }
        
        private void Start()
        {
            // The lookups stop at the first missing component, leaving the fields after it null.
            BaseComponent baseComponent = GameEntry.GetComponent<BaseComponent>();
            if (baseComponent == null)
            {
                return;
            }

            m_EventComponent = GameEntry.GetComponent<EventComponent>();
            if (m_EventComponent == null)
            {
                return;
            }

            m_ResourceComponent = GameEntry.GetComponent<ResourceComponent>();
            if (m_ResourceComponent == null)
            {
                return;
            }
        }

        public void AddPreLoad(string AssetPathName)
        {
            if (State != 0)
                return;
            loadFileList.Add(AssetPathName);
        }

        private void UpdateProgress(string assetName, object asset)
        {
            m_EventComponent.Fire(this, ReferencePool.Acquire<PreLoadCompleteEventArgs>().Fill(LoadProgressCount, MaxLoadProgressCount, assetName, asset));
            if (LoadProgressCount >= MaxLoadProgressCount)
            {
                m_EventComponent.Fire(this, ReferencePool.Acquire<PreLoadAllCompleteEventArgs>().Fill());
                State = 0;
            }
        }

        public void StartPreLoad()
        {
            if (State != 0)
                return;
            // An empty queue completes at once: the all-complete event fires without entering the
            // busy state.
            if (loadFileList.Count == 0)
            {
                m_EventComponent.Fire(this, ReferencePool.Acquire<PreLoadAllCompleteEventArgs>().Fill());
                return;
            }
            State = 1;
            LoadProgressCount = 0;
            // Fixed when the batch starts. A duplicate name counts twice, and each completion
            // removes one matching entry, so the count still reaches the total.
            MaxLoadProgressCount = loadFileList.Count;
            LoadAssetCallbacks LoadCompleteCallbacks = new LoadAssetCallbacks(OnPreLoadComplete, OnPreLoadError);
            for (int i = 0; i < loadFileList.Count; i++)
            {
                m_ResourceComponent.LoadAsset(loadFileList[i], LoadCompleteCallbacks);
            }
        }

        private void OnPreLoadComplete(string assetName, object asset, float duration, object userData)
        {
            // A name no longer in the queue is ignored, so it cannot bump the count.
            if (loadFileList.Contains(assetName))
            {
                loadFileList.Remove(assetName);
                PreAssets[assetName] = asset;
                LoadProgressCount++;
                UpdateProgress(assetName, asset);
            }
        }

        private void OnPreLoadError(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            // A failure counts as a completion with a null asset, so one bad path does not stall
            // the batch.
            OnPreLoadComplete(assetName, null, 0f, userData);
        }

        public object GetAsset(string assetName)
        {
            object returnObj;
            PreAssets.TryGetValue(assetName,out returnObj);
            return returnObj;
        }

        public void UnLoadAsset(string assetName)
        {
            object returnObj;
            PreAssets.TryGetValue(assetName, out returnObj);
            // Failed loads are stored as null, so they are never passed to UnloadAsset.
            if (returnObj != null)
            {
                m_ResourceComponent.UnloadAsset(returnObj);
                PreAssets.Remove(assetName);
            }
        }
    }
}
