using System;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
	/// <summary>
	/// 时间管理组件
	/// </summary>
	public class TimerComponent : GameFrameworkComponent
	{
		/// <summary>
		/// 帧定时
		/// </summary>
		private TimerHelper helper;
		/// <summary>
		/// 跳过BulletTime的帧定时
		/// </summary>
		private TimerHelper unscaledTimeHelper;

        /// <summary>
        /// Copied from helper.Count for the Inspector. It is read before tick, so it lags one frame
        /// behind.
        /// </summary>
        [SerializeField]
        private int tiemrCount;

        protected override void Awake()
		{
			base.Awake();
			helper = new TimerHelper();
			helper.init();
			unscaledTimeHelper = new TimerHelper();
			unscaledTimeHelper.init();
		}

        void Update()
        {
            tiemrCount = helper.Count;
            // Scaled timers advance by deltaTime and slow down or pause with timeScale. Unscaled
            // timers use unscaledDeltaTime and keep running.
            helper.tick(Time.deltaTime);
            unscaledTimeHelper.tick(Time.unscaledDeltaTime);
        }

        /// <summary>
        /// 删除定时器
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
		{
			// This only reaches the scaled helper. Timers added with AddUnscaled must be removed
			// through DeleteUnscaled.
			helper.del(id);
		}

		/// <summary>
		/// 添加定时器
		/// </summary>
		/// <param name="delay">延迟时间 帧</param>
		/// <param name="cycle">周期 帧</param>
		/// <param name="handler">回调</param>
		/// <returns></returns>
		public int Add(int delay, int cycle, Func<int, bool> handler)
		{
			return helper.add(delay, cycle, handler);
		}



		/// <summary>
		/// 删除子弹时间定时器
		/// </summary>
		/// <param name="id"></param>
		public void DeleteUnscaled(int id)
		{
			unscaledTimeHelper.del(id);
		}

		/// <summary>
		/// 添加子弹时间定时器
		/// </summary>
		/// <param name="delay">延迟时间 帧</param>
		/// <param name="cycle">周期 帧</param>
		/// <param name="handler">回调</param>
		/// <returns></returns>
		public int AddUnscaled(int delay, int cycle, Func<int, bool> handler)
		{
			return unscaledTimeHelper.add(delay, cycle, handler);
		}
	}
}
