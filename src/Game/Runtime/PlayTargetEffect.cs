/*
 * Spawns an effect entity and plays it on a target entity, then hides it once its particle systems
 * would have finished. OnStart picks the target ID, subscribes to the global show-success and
 * show-failure events and requests the effect, keeping the returned ID in waitShowEntityID.
 * OnShowEntitySuccess matches that ID, keeps the effect inactive and calls PlayEffect. PlayEffect
 * places or attaches the effect and starts a one-shot timer sized by ParticleSystemLength. The
 * callbacks set IsError or IsComplete, and OnUpdate turns those flags into Failure or Success,
 * while OnReset and OnBehaviorComplete remove the handlers.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class PlayTargetEffect : LauncherBase
    {
        /// <summary>
        /// 自身
        /// </summary>
        public SharedGameObject selfGameObject;

        /// <summary>
        /// -1 means no target is set. OnStart then uses the Entity component on the self object and
        /// writes its Id back into this shared variable, so later runs keep that target.
        /// </summary>
        public SharedInt TagetEntityID = -1;

        /// <summary>
        /// Read only when ChildName is set: true parents the effect to the node so it follows it,
        /// false copies the node's position and rotation once.
        /// </summary>
        public SharedBool IsAttach = true;
        /// <summary>
        /// 特效实体数据
        /// </summary>
        public SharedEntityData effectData;

        /// <summary>
        /// 播放位置节点
        /// </summary>
        public SharedString ChildName;

        public SharedBool IsFullEffect;

        /// <summary>
        /// Set by the hide timer in PlayEffect; OnUpdate reports Success when it is set.
        /// </summary>
        bool IsComplete;

        /// <summary>
        /// ID of the effect requested in OnStart while it is still loading, or -1 when nothing is
        /// pending. The show handlers compare event IDs against it to pick out this task's own
        /// request.
        /// </summary>
        private int waitShowEntityID = -1;

        /// <summary>
        /// Set when effect data is missing, loading fails or the target is gone when the effect
        /// arrives; OnUpdate then returns Failure.
        /// </summary>
        bool IsError;

        /// <summary>
        /// Loaded effect entity; the hide timer in PlayEffect reads its Id when it fires.
        /// </summary>
        UnityGameFramework.Runtime.Entity effect;

        List<GameFramework.Entity.IEntity> effectList = new List<GameFramework.Entity.IEntity>();

        UnityEngine.GameObject _selfGameObject;

        /// <summary>
        /// Returns the point dis units from the self object's position, along its forward direction
        /// turned by angle degrees about world Y. Example: forward (0,0,1), angle 90, dis 2 gives
        /// the position plus (2,0,0). It needs _selfGameObject, which OnAwake sets.
        /// </summary>
        public Vector3 GetDistancePoint(float angle, float dis)
        {

            Transform t = _selfGameObject.transform;
            Vector3 v = t.forward;
            v = Quaternion.Euler(0, angle, 0) * v;
            Ray r;
            r = new Ray();
            r.origin = t.position;
            r.direction = v;
            return r.GetPoint(dis);
        }

        public override void OnAwake()
        {
            base.OnAwake();
            // Resolved once here; GetDefaultGameObject gives the task's own GameObject when the
            // shared value is null.
            _selfGameObject = GetDefaultGameObject(selfGameObject.Value);
        }

        /// <summary>
        /// 计算粒子系统执行完播放的总时长
        /// </summary>
        float ParticleSystemLength(Transform from)
        {
            // Passing true includes inactive children, because the effect is measured even if
            // parts of it are disabled. Systems with emission off are skipped, and with none left
            // the result is 0. Example: A has delay 0.5, rate 0 and lifetime 1, giving 1.5; B has
            // delay 0, rate 10, duration 2 and lifetime 1, giving 2; the result is 2.
            ParticleSystem[] ps = from.GetComponentsInChildren<ParticleSystem>(true);
            float MaxTime = 0;
            foreach (ParticleSystem component in ps)
            {
                if (component.enableEmission)
                {
                    float _time = 0;
                    // With no emission rate, only delay plus particle lifetime counts. Otherwise
                    // particles can start until the end of the duration, so the longer of duration
                    // and lifetime is added.
                    if (component.emissionRate <= 0)
                    {
                        _time = component.startDelay + component.startLifetime;
                    }
                    else
                    {
                        _time = component.startDelay + Mathf.Max(component.duration, component.startLifetime);
                    }

                    if (_time > MaxTime)
                    {
                        MaxTime = _time;
                    }
                }
            }
            return MaxTime;
        }

        public override void OnBehaviorComplete()
        {
            base.OnBehaviorComplete();
            // An effect still being loaded when the tree ends is cancelled (or hidden once shown), so
            // it does not stay in the scene without an owner; the handlers are removed too.
            if (waitShowEntityID != -1)
            {
                if (ClientApp.Entity.HasEntity(waitShowEntityID) || ClientApp.Entity.IsLoadingEntity(waitShowEntityID))
                {
                    ClientApp.Entity.HideEntity(waitShowEntityID);
                }
                waitShowEntityID = -1;

            }
            // Check guards each removal so that a handler that was never added, or was already
            // removed by OnUpdate, is not unsubscribed again.
            if (ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }
        public override void OnStart()
        {
            base.OnStart();
            IsComplete = false;
            IsError = false;
            effectList.Clear();
            // The target is chosen once per start, before the effect is requested, so PlayEffect
            // can check it when the effect arrives.
            if (TagetEntityID.Value == -1)
            {
                UnityGameFramework.Runtime.Entity targetEntity = _selfGameObject.GetComponent<UnityGameFramework.Runtime.Entity>();
                if (targetEntity != null)
                {
                    TagetEntityID.Value = targetEntity.Id;
                }
            }
            // Show events are global, so every instance of this task receives events for all
            // entities and filters them by ID. Check keeps a restarted task from adding a second
            // handler.
            if (!ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Subscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (!ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))

            {
                ClientApp.Event.Subscribe(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }

            EntityData eData = effectData.Value;
            if (eData != null && !string.IsNullOrEmpty(eData.AssetName))
            {
                // The ID is stored before the load finishes, and the success handler matches
                // against it. With no data or an empty asset name, nothing is requested and the
                // first OnUpdate fails.
                waitShowEntityID = ClientApp.Entity.ShowEmptyEntity(eData.AssetName, eData.GroupName, null);
            }
            else
            {
                IsError = true;
            }

        }

        /// <summary>
        /// 显示Entity成功时的处理函数。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            UnityGameFramework.Runtime.ShowEntitySuccessEventArgs ne = e as UnityGameFramework.Runtime.ShowEntitySuccessEventArgs;
            if (ne == null)
            {
                return;
            }
            // Events for entities shown anywhere else reach this handler and are ignored here.
            if (waitShowEntityID != ne.Entity.Id)
            {
                return;
            }
            waitShowEntityID = -1;
            GameObject go = ne.Entity.gameObject;
            // Kept inactive until PlayEffect has placed it, so it is not seen at its spawn
            // position; PlayEffect reactivates it.
            go.SetActive(false);
            effect = ne.Entity;
            PlayEffect();
        }

        /// <summary>
        /// 显示Entity失败时的处理函数。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void OnShowEntityFailure(object sender, GameFramework.Event.GameEventArgs e)
        {
            UnityGameFramework.Runtime.ShowEntityFailureEventArgs ne = e as UnityGameFramework.Runtime.ShowEntityFailureEventArgs;
            if (ne == null)
            {
                return;
            }
            // Only a failure of this task's own effect sets the error.
            if (waitShowEntityID != ne.EntityId)
            {
                return;
            }
            Debug.LogError(ne.ErrorMessage);
            IsError = true;

        }

        /// <summary>
        /// 在目标上播放特效
        /// </summary>
        private void PlayEffect()
        {

            // The target may have been removed while the effect loaded. In that case the effect is
            // hidden again and the task fails.
            if (!ClientApp.Entity.HasEntity(TagetEntityID.Value))
            {
                IsError = true;
                ClientApp.Entity.SafeHideEntity(effect.Id);

                return;
            }
            UnityGameFramework.Runtime.Entity target = ClientApp.Entity.GetEntity(TagetEntityID.Value);
            Vector3 pos = target.transform.position;
            effect.gameObject.SetActive(true);
            // Default placement at the target's root; replaced below when ChildName names a node.
            effect.transform.position = pos;

            if (!string.IsNullOrEmpty(ChildName.Value))
            {
                // If no node with that name is found, the target's root object is used instead.
                GameObject play_node = target.gameObject.FindName(ChildName.Value);
                if (play_node == null)
                {
                    play_node = target.gameObject;
                }
                if (IsAttach.Value)
                {
                    ClientApp.Entity.AttachEntity(effect, target, play_node.transform);
                    // Local position and rotation are zeroed after attaching, so the effect sits
                    // exactly on the node and moves with it.
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    effect.transform.position = play_node.transform.position;
                    effect.transform.eulerAngles = play_node.transform.eulerAngles;
                }
            }

            float time = ParticleSystemLength(effect.transform);

            // Delay in milliseconds, truncated: 1.2345 s becomes 1234 ms, and an effect with no
            // emitting systems gets 0. The callback hides the effect only if it still exists, then
            // marks the task complete.
            ClientApp.Timer.Add((int)(time * 1000), 0, id =>
            {
                if (ClientApp.Entity.HasEntity(effect.Id))
                {
                    ClientApp.Entity.HideEntity(effect.Id);
                }
                IsComplete = true;
                return false;
            });
        }

        public override void OnReset()
        {
            base.OnReset();
            // Flags are cleared and handlers removed so that a reused task starts from scratch.
            effectList.Clear();
            IsComplete = false;
            IsError = false;
            if (ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (ClientApp.Event.Check(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Also fails if effectData was cleared while the task was running. Both handlers are
            // removed so that no later show event reaches this finished task.
            if (IsError || effectData.Value == null)
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);

                return TaskStatus.Failure;
            }
            if (IsComplete)
            {
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(UnityGameFramework.Runtime.ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
    }
}
