/*
 * Binds a pooled framework entity to its own Lua script and forwards the entity's lifecycle
 * callbacks (init, show, hide, attach, detach, update) to functions that script defines. OnInit
 * runs the script once in a private table, caches its hooks, and records the original child
 * layers, scale and rotation. OnShow subscribes to entity-shown events and calls the script's
 * OnShow. OnHide undoes what was acquired while shown: pending child entities, pooled behavior
 * trees, timers, the burn fade, layer changes and custom data. It then calls the script's OnHide.
 * The Lua table and hook references are released only when the component is destroyed or the
 * application quits.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime;
using XLua;
using FairyGUI;

namespace Game.Runtime
{
    public class EntityLogic : UnityGameFramework.Runtime.EntityLogic
    {
        /// <summary>
        /// Pairs a pooled behavior tree with the asset name needed to give its object back to the
        /// pool on hide.
        /// </summary>
        class BehaviorData
        {
            public  Behavior bt;
            public string AssetName;
        }

        /// <summary>
        /// Layer of every transform in the hierarchy, captured at init. OnHide writes these back so
        /// layer changes made while shown don't carry into the next reuse from the pool.
        /// </summary>
        private Dictionary<Transform, int> m_OriginalLayerDic = new Dictionary<Transform, int>();
        /// <summary>
        /// Behavior trees keyed by a caller-chosen id, filled by GetOrAddBehavior and emptied on
        /// hide.
        /// </summary>
        private Dictionary<int, BehaviorData> btDic = new Dictionary<int, BehaviorData>();
        private Dictionary<string, System.Object> customData = new Dictionary<string, System.Object>();
        /// <summary>
        /// Ids of child entities requested through AttachEntity whose show has not succeeded yet.
        /// </summary>
        private List<int> WaitEntitysID = new List<int>();
        /// <summary>
        /// Timer ids created through CreateTimer, all deleted together on hide.
        /// </summary>
        private List<int> timerList = new List<int>();

        /// <summary>
        /// Hooks read from the script table in OnInit. Any function the script does not define
        /// stays null, and the matching callback skips it.
        /// </summary>
        private Action<UnityGameFramework.Runtime.EntityLogic ,Transform, System.Object> luaOnAttached;
        private Action<UnityGameFramework.Runtime.EntityLogic, Transform, System.Object> luaOnAttachTo;

        private Action<UnityGameFramework.Runtime.EntityLogic, System.Object> luaOnDetached;
        private Action<UnityGameFramework.Runtime.EntityLogic, System.Object> luaOnDetachFrom;

        private Action<System.Object> luaOnHide;
        private Action<System.Object> luaOnInit;
        private Action<System.Object> luaOnShow;

        private Action<float, float> luaOnUpdate;
        private Action luaLateUpdate;
        private Action<string> luaOnClick;
        /// <summary>
        /// Kept as a raw LuaFunction so OnEvent can get back the script's whole list of return
        /// values.
        /// </summary>
        private LuaFunction luaOnEvent;

        /// <summary>
        /// Per-entity Lua environment. The script's globals land here, and its metatable falls back
        /// to the shared global table for reads.
        /// </summary>
        private XLua.LuaTable scriptEnv;

        private MaterialPropertyToShader materialProperty;
        /// <summary>
        /// Scale and rotation captured in OnInit and restored by OnHide before the entity goes back
        /// to the pool.
        /// </summary>
        Vector3 InitScale;
        Quaternion InitRotation;
        /// <summary>
        /// Mouse position and collider name recorded at press, compared at release in LateUpdate to
        /// recognize a click.
        /// </summary>
        private Vector3 touchBeginPos;
        string touchName;

        /// <summary>
        /// Running burn fade, or null when none has been started. PlayFadeAway starts a fade only
        /// while this is null.
        /// </summary>
        Tween tween;
        Animator _animator;
        static DG.Tweening.Core.DOGetter<float> bu;

        /// <summary>
        /// Without EntityLuaData the method returns right after base init, leaving no hooks, no
        /// material helper and no saved layers, scale or rotation.
        /// </summary>
        protected override void OnInit(System.Object userData)
        {

            base.OnInit(userData);
            EntityLuaData luaData = userData as EntityLuaData;
            if (luaData == null)
            {
                return;
            }

            byte[] src = ClientApp.Lua.GetScripts(luaData.fn);
            LuaEnv luaEnv = ClientApp.Lua.Env;
            luaEnv.NewTable();
            scriptEnv = luaEnv.NewTable();
            LuaTable meta = luaEnv.NewTable();

            // Reads of names the script does not define fall through to the global table, while
            // its assignments stay in scriptEnv. Two entities running the same script therefore
            // keep separate state.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            // The component is exposed to the script as `self` before the script runs, so
            // top-level code and hooks can call CreateTimer, GetOrAddBehavior and the other public
            // methods.
            scriptEnv.Set("self", this);
            luaEnv.DoString(src,luaData.fn, scriptEnv);
           
            luaOnInit = scriptEnv.Get<Action<System.Object>>("OnInit");
            scriptEnv.Get("OnAttached", out luaOnAttached);
            scriptEnv.Get("OnHide", out luaOnHide);
            scriptEnv.Get("OnShow", out luaOnShow);
            scriptEnv.Get("OnAttachTo", out luaOnAttachTo);
            scriptEnv.Get("OnDetached", out luaOnDetached);
            scriptEnv.Get("OnDetachFrom", out luaOnDetachFrom);
            scriptEnv.Get("OnUpdate", out luaOnUpdate);
            scriptEnv.Get("OnEvent", out luaOnEvent);
            scriptEnv.Get("LateUpdate", out luaLateUpdate);
            scriptEnv.Get("OnClick", out luaOnClick);

            // Called without a null check, so the script must define OnInit. It receives the inner
            // userData, not the EntityLuaData wrapper.
            luaOnInit(luaData.userData);

            // The first skinned mesh renderer in the hierarchy drives the _BurnAmount material
            // property used by the fade.
            SkinnedMeshRenderer renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            materialProperty = new MaterialPropertyToShader(renderer);

            // Passing true includes inactive children. Only the first layer seen for a transform
            // is kept.
            foreach (var childTransform in gameObject.GetComponentsInChildren<Transform>(true))
            {
                if (!m_OriginalLayerDic.ContainsKey(childTransform))
                {
                    m_OriginalLayerDic.Add(childTransform, childTransform.gameObject.layer);
                }
            }

            if (!m_OriginalLayerDic.ContainsKey(transform))
            {
                m_OriginalLayerDic.Add(transform, gameObject.layer);
            }


            // This snapshot lets OnHide undo scale and rotation changes made by scripts or tweens.
            InitScale = transform.localScale;
            InitRotation = transform.rotation;
        }

        /// <summary>
        /// Registers the timer with the global timer service and remembers its id, so OnHide
        /// deletes it if it is still running.
        /// </summary>
        public int CreateTimer(int delay, int cycle,System.Func<int,bool> handler)
        {
            var id = ClientApp.Timer.Add(delay, cycle, handler);
            timerList.Add(id);
            return id;
        }

        public void DeleteTimer(int id)
        {
            // The id is dropped from the tracked list first, so OnHide does not delete it a second
            // time.
            timerList.Remove(id);
            ClientApp.Timer.Delete(id);
        }

        /// <summary>
        /// Fires for every entity shown anywhere. Only ids this entity is waiting on are handled.
        /// </summary>
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = e as ShowEntitySuccessEventArgs;
            if (ne == null)
            {
                return;
            }
            if (!WaitEntitysID.Contains(ne.Entity.Id))
            {
                return;
            }
            // Removing the id before attaching makes each request handled once and keeps OnHide
            // from hiding a child that is already attached.
            WaitEntitysID.Remove(ne.Entity.Id);
            // The event's user data, read as a string (null if it is not one), is passed to the
            // framework attach call. Zeroing the local position and angles then places the child
            // exactly on its attach point.
            ClientApp.Entity.AttachEntity(ne.Entity.Id,Entity.Id, ne.UserData as string);
            ne.Entity.transform.localPosition = Vector3.zero;
            ne.Entity.transform.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// An id already present returns its existing tree, whatever asset name is given. Otherwise
        /// a pooled tree object is parented under this entity, and its "gameObject" variable is
        /// pointed at this entity.
        /// </summary>
        public Behavior GetOrAddBehavior(int id, string AssetName)
        {
            if (btDic.ContainsKey(id))
            {
                return btDic[id].bt;
            }

            var data = new BehaviorData();
            var treeObject = ClientApp.BehaviorAsset.GetAsset(AssetName);
            treeObject.transform.SetParent(transform);
            BehaviorTree bt = treeObject.GetComponent<BehaviorTree>();
            bt.SetVariableValue("gameObject", gameObject);
            data.bt = bt;
            data.AssetName = AssetName;
            btDic.Add(id, data);
            return bt;
        }

        /// <summary>
        /// Disables or enables every tree currently registered. Trees added later keep their own
        /// state.
        /// </summary>
        public void PauseBehavior(bool IsPause)
        {
            foreach (var item in btDic)
            {
                if (IsPause)
                {
                    item.Value.bt.DisableBehavior();
                }
                else
                {
                    item.Value.bt.EnableBehavior();
                }
            }
        }

        /// <summary>
        /// An existing key is overwritten.
        /// </summary>
        public void SetCustomData(string key, System.Object data)
        {
            if (customData.ContainsKey(key))
            {
                customData[key] = data;
            }
            else
            {
                customData.Add(key, data);
            }
        }

        /// <summary>
        /// Returns null for a missing key, so a missing key and a stored null look the same.
        /// </summary>
        public System.Object GetCustomData(string key)
        {
            if (customData.ContainsKey(key))
            {
                return customData[key];
            }
            return null;
        }

        /// <summary>
        /// Unlike GetOrAddBehavior, this never creates a tree; an unknown id gives null.
        /// </summary>
        public Behavior GetBehavior(int id)
        {
            if (btDic.ContainsKey(id))
            {
                return btDic[id].bt;
            }
            return null;
        }

        /// <summary>
        /// Returns the new id at once. The attach happens later in OnShowEntitySuccess. If this
        /// entity hides first, OnHide hides the pending entity instead.
        /// </summary>
        public int AttachEntity(string EffectAssetName, string group, string childName)
        {
            int eid = ClientApp.Entity.ShowEmptyEntity(EffectAssetName, group, childName);
            WaitEntitysID.Add(eid);
            return eid;
        }

        /// <summary>
        /// This and the other attach/detach overrides run the base logic first, then the script
        /// hook with the same arguments if the script defines one.
        /// </summary>
        protected override void OnAttached(UnityGameFramework.Runtime.EntityLogic childEntity, Transform parentTransform, System.Object userData)
        {
            base.OnAttached(childEntity, parentTransform, userData);
            if (luaOnAttached != null)
            {
                luaOnAttached(childEntity, parentTransform, userData);
            }
        }

        protected override void OnAttachTo(UnityGameFramework.Runtime.EntityLogic parentEntity, Transform parentTransform, System.Object userData)
        {
            base.OnAttachTo(parentEntity, parentTransform, userData);
            if (luaOnAttachTo != null)
            {
                luaOnAttachTo(parentEntity, parentTransform, userData);
            }
        }

        protected override void OnDetached(UnityGameFramework.Runtime.EntityLogic childEntity, System.Object userData)
        {
            base.OnDetached(childEntity, userData);
            if (luaOnDetached != null)
            {
                luaOnDetached(childEntity, userData);
            }
        }

        protected override void OnDetachFrom(UnityGameFramework.Runtime.EntityLogic parentEntity, System.Object userData)
        {
            base.OnDetachFrom(parentEntity, userData);
            if (luaOnDetachFrom != null)
            {
                luaOnDetachFrom(parentEntity, userData);
            }
        }

        protected override void OnHide(System.Object userData)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null. In
            // that case the whole hide, including base.OnHide, is skipped.
            if (this == null)
            {
                return;
            }
            gameObject.name = Path.GetFileNameWithoutExtension(Entity.EntityAssetName) + "[" + Entity.Id + "](hide)";
            // Unsubscribing first stops a child that shows later from being attached to this
            // hidden entity.
            ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            for (int index = 0; index < WaitEntitysID.Count; index++)
            {
                ClientApp.Entity.SafeHideEntity(WaitEntitysID[index]);
            }
            WaitEntitysID.Clear();



            // Reparents under the group helper's transform so the entity is not left under a
            // former parent while pooled.
            if (Entity.EntityGroup != null)
            {
                EntityGroupHelperBase helper = Entity.EntityGroup.Helper as EntityGroupHelperBase;
                transform.SetParent(helper.transform);
            }

            // Trees with a nonzero id go back to the pool first, and the tree under id 0 goes back
            // last.
            foreach (var item in btDic)
            {
                if (item.Key != 0)
                {
                    ClientApp.BehaviorAsset.returnPoolItem(item.Value.AssetName,item.Value.bt.gameObject);
                }
            }

            if (btDic.ContainsKey(0))
            {
                ClientApp.BehaviorAsset.returnPoolItem(btDic[0].AssetName,btDic[0].bt.gameObject);
            }

            // Parked far away from the scene while pooled.
            transform.position = new Vector3(-99999, -99999, -99999);
            transform.localScale = InitScale;
            transform.rotation = InitRotation;

            
            for (int i=0;i< timerList.Count;i++)
            {
                ClientApp.Timer.Delete(timerList[i]);
            }
            timerList.Clear();
            
            // Stops any fade in progress and puts _BurnAmount back to 0 before the pooled object
            // is reused.
            ResetFadeAway();

            if (materialProperty != null &&materialProperty.CheckRender() )
            {
                materialProperty.SetFloat("_BurnAmount", 0);
            }

            foreach (var item in m_OriginalLayerDic)
            {
                item.Key.gameObject.layer = item.Value;
            }


            // The C# state is reset before the script's OnHide runs, and base.OnHide runs last.
            customData.Clear();
            btDic.Clear();
            if(luaOnHide != null)
            {
                luaOnHide(userData);
            }
            base.OnHide(userData);
        }

        /// <summary>
        /// Returns the first value the script's OnEvent returned, or null when the script defines
        /// no OnEvent.
        /// </summary>
        public System.Object FireEvent(string eventName, System.Object args)
        {
            System.Object[] ret = OnEvent(eventName, args);
            if (ret == null)
            {
                return null;
            }
            else
            {
                return ret[0];
            }
        }

        private System.Object[] OnEvent(string eventName, System.Object args)
        {
            if(luaOnEvent != null)
            {
                // Name and arguments are passed to Lua as two separate arguments.
                return luaOnEvent.Call(new System.Object[] { eventName, args });
            }
            return null;
        }

        /// <summary>
        /// Animates _BurnAmount from 0 (the getter's start value) to 1 over 2 seconds. On
        /// completion it resets the value to 0, clears the material helper and deactivates the
        /// object. The tween field is not cleared on completion, so a later call starts nothing
        /// until ResetFadeAway runs.
        /// </summary>
        public void PlayFadeAway()
        {
            if(tween == null && materialProperty.CheckRender() && materialProperty.HasProperty("_BurnAmount"))
            { 
                tween = DOTween.To(
                () => { return  0; }, val =>
                {
                    materialProperty.SetFloat("_BurnAmount", val);
                }, 1, 2f);
                tween.onComplete = () =>
                {
                    materialProperty.SetFloat("_BurnAmount", 0);
                    materialProperty.Clear();
                    gameObject.SetActive(false);
                };
            }
        }

        public void ResetFadeAway()
        {
            if(tween != null)
            {
                // The completion callback is detached before killing, so a stopped fade never
                // deactivates the object.
                tween.onComplete = null;
                tween.Kill();
                tween = null;
            }

            if (materialProperty != null && materialProperty.CheckRender())
            {
                materialProperty.SetFloat("_BurnAmount", 0);
            }
        }

        protected override void OnShow(System.Object userData)
        {
            base.OnShow(userData);
            // Subscribes on every show, matched by the unsubscribe in OnHide.
            ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            _animator = gameObject.GetComponent<Animator>();
            gameObject.name = Path.GetFileNameWithoutExtension(Entity.EntityAssetName) + "[" + Entity.Id + "]";
            EntityLuaData luaData = userData as EntityLuaData;
            if (null == luaData)
            {
                return;
            }
            // Reactivates the object in case a finished fade deactivated it on an earlier show.
            gameObject.SetActive(true);
            if (luaOnShow != null)
            {
                luaOnShow(luaData.userData);
            }
        }

        /// <summary>
        /// Returns the name of the first clip playing on layer 0. It returns an empty string when
        /// there is no animator, it is disabled or inactive, or no clip is playing.
        /// </summary>
        public string GetCurrentAnimState()
        {
            if (_animator != null && _animator.enabled && _animator.gameObject.activeInHierarchy)
            {
                var clips = _animator.GetCurrentAnimatorClipInfo(0);
                if (clips.Length > 0)
                {
                    return clips[0].clip.name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Click detection runs only when the script defines OnClick. Each such entity runs it on
        /// its own, so every one of them sees clicks on any layer-10 collider.
        /// </summary>
        private void LateUpdate()
        {
            if (luaLateUpdate != null)
            {
                luaLateUpdate();
            }

            if (luaOnClick != null)
            {
                // On press, unless the touch is on FairyGUI UI, a ray from the main camera up to
                // 100 units, against layer 10 only, records the pointer position and the hit
                // collider's name.
                if (Input.GetMouseButtonDown(0) && Camera.main != null && !Stage.isTouchOnUI)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitInfo;
                    if (Physics.Raycast(ray, out hitInfo, 100f, 1 << 10))
                    {
                        touchBeginPos = Input.mousePosition;
                        touchName = hitInfo.collider.name;
                    }
                }
                if (Input.GetMouseButtonUp(0) && Camera.main != null && !Stage.isTouchOnUI)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitInfo;
                    // A release counts as a click only if the pointer moved less than 10 pixels
                    // and the ray hits a collider with the same name. Example: press at (200,300)
                    // and release at (206,304) gives a distance of about 7.2, so it counts.
                    if (Vector3.Distance(Input.mousePosition, touchBeginPos) < 10 && Physics.Raycast(ray, out hitInfo, 100f, 1 << 10))
                    {
                        if (touchName == hitInfo.collider.name)
                        {
                            // Clearing the name makes one press produce at most one click.
                            touchName = string.Empty;
                            luaOnClick(hitInfo.collider.name);
                        }
                    }
                }
            }
        }


        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if(luaOnUpdate!= null)
            {
                luaOnUpdate(elapseSeconds,realElapseSeconds);
            }
        }

        /// <summary>
        /// Disposes the script table and drops every hook so the Lua side can be collected. It runs
        /// only on destroy or quit, not on hide, because a pooled entity keeps its script across
        /// shows.
        /// </summary>
        private void Clear()
        {
            if(scriptEnv != null)
            {
                scriptEnv.Dispose();
            }
            scriptEnv = null;
            luaOnInit = null;
            luaOnAttached = null;
            luaOnAttachTo = null;
            luaOnDetached = null;
            luaOnDetachFrom = null;
            luaOnHide = null;
            luaOnInit = null;
            luaOnShow = null;
            luaOnUpdate = null;
            luaOnClick = null;
            luaLateUpdate = null;
            luaOnEvent = null;
        }

        private void OnDestroy()
        {
            Clear();
        }

        private void OnApplicationQuit()
        {
            Clear();
        }
    }
}
