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

        /// <summary>
        /// These overrides do not call the base, so the base Start and Update never run for this
        /// UI.
        /// </summary>
        protected override void Start()
        {
        }

        protected override void Update()
        {
        }
        #endregion

    }
}
