/*
 * Opens forms by loading a prefab from Resources and instantiating it under this component's
 * GameObject. Each form gets a new id and stays in a dictionary until CloseUIForm destroys it. The
 * prefab must carry a UINativeLogic, which receives the id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Event;

namespace Game.Runtime
{
    public class UINativeComponent : GameFrameworkComponent
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        private int m_ID;

        Dictionary<int, GameObject> UIGroup = new Dictionary<int, GameObject>();


        /// <summary>
        /// 组件初始化
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {

        }

        public int OpenUIForm(string uiAssetName)
        {
            GameObject assets = Resources.Load<GameObject>(uiAssetName);
            GameObject uiForm = Instantiate(assets);
            uiForm.name = assets.name;
            uiForm.transform.SetParent(gameObject.transform, false);
            UINativeLogic uiLogic = uiForm.GetComponent<UINativeLogic>();
            // Pre-increment makes ids start at 1 and never repeat here, so Add never meets a
            // duplicate key.
            uiLogic.Id = ++m_ID;
            UIGroup.Add(uiLogic.Id, uiForm);
            return uiLogic.Id;
        }

        public void CloseUIForm(int id)
        {
            // Unknown or already closed ids are ignored.
            if (UIGroup.ContainsKey(id))
            {
                Destroy(UIGroup[id]);
                UIGroup.Remove(id);
            }
        }

        private void Update()
        {
        }
    }
}
