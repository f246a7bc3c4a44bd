/*
 * Hosts a Lua script for one scene. OnInit loads the script named by SceneLuaData.fn and runs it
 * in its own table, whose metatable falls back to the Lua globals and where `self` is this
 * component, then caches the script's hook functions as delegates. OnEnter creates the timer
 * helper and marks the logic as entered, after which Unity's Update drives OnUpdate each frame
 * unless paused. OnUpdate ticks the timers, calls the Lua update hook and raycasts on left-button
 * release. OnQuit releases the timers and calls Clear, which disposes the script table and drops
 * the hooks; OnDestroy calls Clear too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;
using UnityEngine.SceneManagement;

namespace Game.Runtime
{
    /// <summary>
    /// 注意：Lua配置场景使用的逻辑类
    /// </summary>
    public class SceneLogic : MonoBehaviour
    {
		/// <summary>
		/// Only OnEnter sets this; until then Update skips OnUpdate, so neither the timers nor the
		/// Lua update hook run.
		/// </summary>
		private bool IsEnter = false;

        private bool isPause = false;
        
        public bool IsPause => isPause;

        /// <summary>
        /// True fires the Lua OnPause hook and stops Update from driving OnUpdate; false fires
        /// OnRecover. The previous value is not checked, so repeating a value fires its hook again.
        /// </summary>
        public void Pause(bool pause)
        {
            isPause = pause;
            if (isPause)
            {
                OnPause();
            }
            else
            {
                OnRecover();
            }
        }

        /// <summary>
        /// 运行环境
        /// </summary>
        private LuaTable scriptEnv;
		
		/// <summary>
		/// A function missing from the script leaves its delegate null, which OnEnter, OnPause,
		/// OnRecover, OnActive, OnInActive, OnUpdate and OnQuit check before calling.
		/// </summary>
		private Action<object> luaOnInit;
		private Action<object> luaOnEnter;
		private Action luaOnPause;
		private Action luaOnRecover;
        private Action luaOnActive;
        private Action luaOnInActive;
		private Action<float, float> luaOnUpdate;
		private Action<object> luaOnQuit;
        private Action<object, object> luaOnRayHit;

        /// <summary>
        /// This is the scene that holds the component's GameObject, which SceneLoadEventRegister
        /// sets by moving the object into the loaded scene.
        /// </summary>
        public Scene Scene => gameObject.scene;

		public string SceneName => Scene.name;
        public object UserData;
        public string SceneAssetName;

        #region 场景切换
        /// <summary>
        /// Compares scenes by name, so any loaded scene with the same name as this one counts as
        /// active.
        /// </summary>
        public bool IsActive => SceneManager.GetActiveScene().name.CompareTo(Scene.name) == 0;
        #endregion

        #region 计时器

        private TimerHelper timerHelper;

        /// <summary>
        /// The id that TimerHelper.add returns is what DeleteTimer takes; timerHelper only exists
        /// between OnEnter and OnQuit.
        /// </summary>
        public int CreateTimer(int delay, int cycle, Func<int, bool> handler)
        {
            return timerHelper.add(delay, cycle, handler);
        }

        /// <summary>
        /// Outside OnEnter..OnQuit timerHelper is null, so this then does nothing.
        /// </summary>
        public void DeleteTimer(int id)
        {
            if (timerHelper != null)
            {
                timerHelper.del(id);
            }
        }
        #endregion

        /// <summary>
        /// 名称遍历场景，查询待激活GameObject
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GameObject FindName(string name)//在当前场景查找名称相同的物体
        {
            // Only this scene is searched, root by root and depth-first, including inactive
            // children; the first name that string.CompareTo (culture-sensitive) rates equal wins.
            GameObject[] obj = Scene.GetRootGameObjects();//获得当前场景所包含的游戏对象数组
            for (int i = 0; i < obj.Length; i++)
            {
                Transform[] trans = obj[i].GetComponentsInChildren<Transform>(true);//遍历场景中的游戏对象，返回游戏对象的Transform数组
                for (int j = 0; j < trans.Length; j++)
                {
                    if (trans[j].name.CompareTo(name) == 0)//循环逐个判断root，及root下的子类是否有名称相同的物体，有，则返回
                        return trans[j].gameObject;
                }
            }
            return null;//非当前场景，找不到游戏对象。
        }

        public GameObject[] FindTag(string TagName, bool includeInactive = false)//在当前场景查找有Tag的物体，包含未激活的物体下的子物体
        {
            var goList = new List<GameObject>();
            if (!includeInactive)
            {
                // FindGameObjectsWithTag returns only active objects, from every loaded scene, so
                // results are kept by scene name; another loaded scene with the same name would
                // also match.
                GameObject[] goAll = GameObject.FindGameObjectsWithTag(TagName);//当前场景活动激活物体下查找
                
                for(int i=0;i< goAll.Length; i++)
                {
                    if (goAll[i].scene.name.CompareTo(SceneName)==0)//当前场景中与Tag相同的物体加入数组中
                    {
                        goList.Add(goAll[i]);
                    }
                }
            }
            else
            {
                GameObject[] goAll = Scene.GetRootGameObjects();

                for (int i = 0; i < goAll.Length; i++)
                {
                    // With includeInactive, every transform under this scene's roots is checked,
                    // inactive ones included.
                    Transform[] trans = goAll[i].GetComponentsInChildren<Transform>(true);
                    for (int j = 0; j < trans.Length; j++)
                    {
                        if (trans[j].tag.CompareTo(TagName) == 0)
                            goList.Add(trans[j].gameObject);
                    }
                }

            }
            // Returns an empty array, not null, when nothing matches.
            return goList.ToArray();
        }

        #region 场景响应
        protected internal virtual void OnInit(object userData)
        {
			SceneLuaData data = userData as SceneLuaData;
			// Any userData that is not a SceneLuaData leaves the logic without a script or hooks.
			if (data == null)
			{
				return;
			}

			this.UserData = data.userData;
			byte[] scriptBytes = ClientApp.Lua.GetScripts(data.fn);
			
            LuaEnv luaEnv = ClientApp.Lua.Env;
			luaEnv.NewTable();
			scriptEnv = luaEnv.NewTable();
			
			// With __index set to the globals, the script reads unknown names from the globals
			// while its own top-level definitions stay in scriptEnv, so each SceneLogic keeps
			// separate Lua state.
			LuaTable meta = luaEnv.NewTable();
			meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
			// Only the C# handle is released; the Lua table stays alive as scriptEnv's metatable.
			meta.Dispose();
			
			scriptEnv.Set("self", this);
            // The chunk runs with scriptEnv as its environment, so its functions exist in that
            // table before the hooks are read below.
            luaEnv.DoString(scriptBytes, data.fn, scriptEnv);
			
			luaOnInit = scriptEnv.Get<Action<object>>("OnInit");
			scriptEnv.Get("OnEnter", out luaOnEnter);
			scriptEnv.Get("OnPause", out luaOnPause);
			scriptEnv.Get("OnRecover", out luaOnRecover);
            scriptEnv.Get("OnInActive", out luaOnInActive);
            scriptEnv.Get("OnActive", out luaOnActive);
			scriptEnv.Get("OnUpdate", out luaOnUpdate);
			scriptEnv.Get("OnQuit", out luaOnQuit);
            scriptEnv.Get("OnRayHit", out luaOnRayHit);
			// Lua OnInit receives data.userData, the same object stored in UserData.
			luaOnInit(data.userData);
		}

        /// <summary>
        /// The timer helper is created here, so CreateTimer works only after entering;
        /// SceneLoadEventRegister passes the same SceneLuaData that OnInit received.
        /// </summary>
        protected internal virtual void OnEnter(object userData)
		{
			IsEnter = true;
            SceneLuaData data = userData as SceneLuaData;
            // 全局计时器
            timerHelper = new TimerHelper();
            timerHelper.init();

            if (luaOnEnter != null)
			{
				luaOnEnter(data.userData);
			}
		}
        protected internal virtual void OnActive()
        {
            if (luaOnActive != null)
            {
                luaOnActive();
            }
        }
        protected internal virtual void OnInActive()
        {
            if (luaOnInActive != null)
            {
                luaOnInActive();
            }
        }

        protected internal virtual void OnPause()
		{
			if (luaOnPause != null)
			{
				luaOnPause();
			}
		}

		protected internal virtual void OnRecover()
		{
			if (luaOnRecover != null)
			{
				luaOnRecover();
			}
		}

		protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            if (timerHelper != null)
            {
                // Timers advance by Time.deltaTime, the scaled frame time, whatever arguments were
                // passed.
                timerHelper.tick(Time.deltaTime);
            }
            if (luaOnUpdate != null)
            {
                luaOnUpdate(elapseSeconds, realElapseSeconds);
            }
            // On left-button release, a ray goes from the main camera through the cursor for up to
            // 100 units against the HitLayer mask.
            if (Input.GetMouseButtonUp(0) && Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f,HitLayer))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.green);
                    //发生UGUI履遮挡，无需响应
                    Debug.Log("射线检测到的物体名称: " + hit.transform.name);
                    // The Lua hook gets the hit collider's GameObject and the world hit point, but
                    // not while FairyGUI reports the pointer over UI.
                    if (luaOnRayHit != null && !FairyGUI.Stage.isTouchOnUI)
                    {
                        luaOnRayHit(hit.collider.gameObject,hit.point);
                    }

                }
            }

        }
        /// <summary>
        /// Used as a layer mask; the default 0 selects no layers, so raycasts hit nothing until it
        /// is set.
        /// </summary>
        public int HitLayer = 0;
        protected internal virtual void OnQuit(object userData)
        {
            // Timers are released before the Lua OnQuit runs, so inside that hook DeleteTimer does
            // nothing and CreateTimer has no helper.
            timerHelper.release();
            timerHelper = null;

            if (luaOnQuit != null)
			{
				luaOnQuit(userData);
			}
            Clear();

		}

        #endregion

		private void Update()
		{
			if (IsEnter && !isPause)
			{
                // Scaled and unscaled frame times are passed on as elapseSeconds and
                // realElapseSeconds.
                OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
			}
        }

        /// <summary>
        /// 销毁时调用
        /// </summary>
        private void OnDestroy()
        {
            // If OnQuit already ran, this second Clear finds scriptEnv null and skips disposal.
            Clear();
        }

        /// <summary>
        /// 释放lua执行环境
        /// </summary>
        private void Clear()
        {
            // When ClientApp.Lua is gone the table is not disposed, but the reference is still
            // dropped below.
            if (ClientApp.Lua != null && scriptEnv != null)
            {
                scriptEnv.Dispose();
            }
            scriptEnv = null;

            // Nulling the delegates drops the C# references to the script's Lua functions.
            luaOnEnter = null;
            luaOnPause = null;
            luaOnRecover = null;
            luaOnActive = null;
            luaOnInActive = null;
            luaOnUpdate = null;
            luaOnQuit = null;
            luaOnRayHit = null;
            luaOnInit = null;

            // Forces a full managed collection every time Clear runs.
            GC.Collect();
        }
	}
}
