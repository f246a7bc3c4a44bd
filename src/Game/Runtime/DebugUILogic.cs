/*
 * UI logic that overrides Awake, Start and Update only to forward each call to UINativeLogic,
 * adding nothing of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Runtime
{
    public class DebugUILogic : UINativeLogic
    {
        #region 生命周期函数

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }
        #endregion

    }
}
