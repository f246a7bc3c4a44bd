/*
 * Behavior Designer actions for skill visuals: a color flash on a unit's renderers, turning to
 * face an entity, projectiles fanned out from the owner, a projectile sent to one target entity,
 * and a task that listens for damage results. The projectile tasks ask ClientApp.Entity to show
 * effect entities, then wait for show success or failure events to start DOTween moves. Those
 * tweens raise the IsComplete and IsError flags that OnUpdate polls. Subscriptions are made in
 * OnStart, guarded by Check so they are never doubled, and dropped once OnUpdate returns a final
 * status or the task is reset.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameFramework.Event;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

using BehaviorDesigner.Runtime;
using DG.Tweening;
using Random = UnityEngine.Random;
using System.Threading;

namespace Game.Runtime
{
    /// <summary>
    /// Base for tasks that may be the last step of a launcher entity's tree; the two projectile
    /// tasks inherit this teardown.
    /// </summary>
    [TaskCategory("D3")]
    public class LauncherBase : Action
    {
        /// <summary>
        /// When true, finishing the behavior tree tears down the entity this task runs on.
        /// </summary>
        public SharedBool IsLauncher = false;
        public override void OnBehaviorComplete()
        {
            base.OnBehaviorComplete();
            // Removes the Behavior component first and then hides the Entity, if the entity
            // manager still has it. Nothing happens for a GameObject without an Entity.
            if (IsLauncher.Value)
            {
                Entity entity = gameObject.GetComponent<Entity>();

                if (entity != null)
                {
                    Behavior behavior = entity.GetComponent<Behavior>();
                    if (behavior != null)
                    {
                        GameObject.Destroy(behavior);
                        behavior = null;
                    }
                    if (ClientApp.Entity.HasEntity(entity.Id))
                    {
                        ClientApp.Entity.HideEntity(entity.Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rotates the task's GameObject toward a live entity, or the owner's own object when
    /// SelfGameObject is unset.
    /// </summary>
    public class LookTarget : Action
    {
        public SharedGameObject SelfGameObject;
        /// <summary>
        /// An id of -1 (the default) fails unless the entity manager holds an entity with that id.
        /// </summary>
        public SharedInt entityID = -1;
        private GameObject _gameObject;

        public override void OnAwake()
        {
            base.OnAwake();
        }
        public override void OnReset()
        {
            base.OnReset();
        }
        public override void OnStart()
        {
            base.OnStart();
            _gameObject = GetDefaultGameObject(SelfGameObject.Value);
        }
       
        /// <summary>
        /// Succeeds as soon as the rotation tween starts, without waiting for the 0.3 second turn
        /// to end. Fails on any tick where the entity is gone.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (ClientApp.Entity.HasEntity(entityID.Value))
            {
                Entity entity = ClientApp.Entity.GetEntity(entityID.Value);
                // AxisConstraint.Y limits the turn to the Y axis, so the object turns only
                // horizontally toward the target.
                _gameObject.transform.DOLookAt(entity.transform.position, 0.3f, AxisConstraint.Y);
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }

    /// <summary>
    /// Tints every renderer under the target for DeleyTime seconds, then sets _Value back to 0 and
    /// clears the properties.
    /// </summary>
    [TaskCategory("D3")]
    public class PlayColor : Action
    {
        public SharedGameObject TargetGameObject;
        public SharedFloat DeleyTime;
        public SharedString HexColor;
        public SharedFloat Value;

        /// <summary>
        /// Set by the timer callback. OnUpdate checks it before IsError.
        /// </summary>
        bool IsComplete = false;
        GameObject selfGameobject;
        MaterialPropertyToShader[] materialProperties;

        bool IsError = false;

        /// <summary>
        /// The target object is resolved once here, so changing TargetGameObject after awake has no
        /// effect.
        /// </summary>
        public override void OnAwake()
        {
            selfGameobject = GetDefaultGameObject(TargetGameObject.Value);
            base.OnAwake();
        }

        public override void OnReset()
        {
            base.OnReset();
            ResumeColor();
        }

        /// <summary>
        /// Resets only wrappers that expose _Value. Renderers without that property keep whatever
        /// Clear would have undone.
        /// </summary>
        public void ResumeColor()
        {
            if (selfGameobject == null)
                return;
            for (var i = 0; i < materialProperties.Length; i++)
            {
                if (materialProperties[i] != null && materialProperties[i].HasProperty("_Value"))
                {
                    materialProperties[i].SetFloat("_Value", 0);
                    materialProperties[i].Clear();
                }
            }
        }

        /// <summary>
        /// Wrappers are rebuilt on every start from GetComponentsInChildren, which by default skips
        /// inactive children.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            Renderer[] childrenSkinMesh = selfGameobject.transform.GetComponentsInChildren<Renderer>();
            int len = childrenSkinMesh.Length;
            materialProperties = new MaterialPropertyToShader[len];
            for (int i = 0; i < len; i++)
            {
                materialProperties[i] = new MaterialPropertyToShader(childrenSkinMesh[i]);
            }
            IsError = false;
            IsComplete = false;
            // An empty colour fails before any property is written and before the timer starts, so
            // nothing needs restoring.
            if(string.IsNullOrEmpty(HexColor.Value))
            {
                IsError = true;
                return;
            }
            Color color = ColorUtility.HexToColor(HexColor.Value);

            // Both spellings of the hit colour property are tried, because shaders may use either.
            for(var i=0;i<materialProperties.Length; i++)
            {
                if (materialProperties[i].HasProperty("_Value"))
                {
                    materialProperties[i].SetFloat("_Value", Value.Value);
                }
                if (materialProperties[i].HasProperty("_hitcolor"))
                {
                    materialProperties[i].SetColor("_hitcolor", color);
                }
                if (materialProperties[i].HasProperty("_Hitcolor"))
                {
                    materialProperties[i].SetColor("_Hitcolor", color);
                }
            }

            // The delay is converted to whole milliseconds, for example 0.25 s becomes 250 and
            // 0.0004 s truncates to 0.
            ClientApp.Timer.Add((int)(DeleyTime.Value*1000), 0, (id) =>
            {
                IsComplete = true;
                ResumeColor();
                return false;
            });
        }

        public override TaskStatus OnUpdate()
        {
            if (IsComplete)
            {
                return TaskStatus.Success;
            }
            if (IsError)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Running;
        }
    }

    /// <summary>
    /// Fires Count projectiles in a horizontal fan in front of the owner. Each hits units from
    /// targetGroups on its way and sends them a "Damage" event.
    /// </summary>
    [TaskCategory("D3")]
    public class PlayFannedEffect : LauncherBase
    {
        /// <summary>
        /// Number of effects requested. The angle spread in PlayEffect divides by Count - 1.
        /// </summary>
        public SharedInt Count = 1;
        public SharedFloat ViewAngle = 90;
        public SharedFloat ArriveDistance = 0.5f;
        /// <summary>
        /// Used as a DOTween speed through SetSpeedBased, in units per second: distance 20 at speed
        /// 10 gives a 2 second flight.
        /// </summary>
        public SharedFloat MoveSpeed = 10;
        public SharedFloat distance = 20;
        public SharedBool IsAcross = false;
        public SharedStringList targetGroups;
        public SharedEntityData effectData;

        /// <summary>
        /// Effects shown and waiting to fly. Each is removed when its tween completes, and the task
        /// completes when the list is empty.
        /// </summary>
        List<GameFramework.Entity.IEntity> effectList = new List<GameFramework.Entity.IEntity>();

        /// <summary>
        /// Ids requested in OnStart whose show event has not arrived yet.
        /// </summary>
        List<int> waitShowEntityIDList = new List<int>();

        Tweener tween;
        int WaitLoadEffectCount = 0;
        /// <summary>
        /// Units hit during this run, shared by all projectiles, so one unit takes damage at most
        /// once per fan.
        /// </summary>
        List<int> HistoryEntityIDList = new List<int>();

        bool IsComplete = false;
        bool IsError = false;
        /// <summary>
        /// Returns the point dis units from the owner along its forward vector turned angle degrees
        /// about Y. Angle 0 is straight ahead and positive angles turn clockwise seen from above.
        /// </summary>
        public Vector3 GetDistancePoint(float angle, float dis)
        {
            Transform t = transform;
            Vector3 direction = t.forward;
            direction = Quaternion.Euler(0, angle, 0) * direction;
            Ray ray = new Ray();
            ray.origin = t.position;
            ray.direction = direction;
            return ray.GetPoint(dis);
        }

        public override void OnAwake()
        {
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            IsComplete = false;
            IsError = false;
            effectList.Clear();
            waitShowEntityIDList.Clear();
            HistoryEntityIDList.Clear();

            if (!ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (!ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Subscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
            // One show request per Count. A null effectData requests nothing, and OnUpdate then
            // fails.
            for (int i=0;i< Count.Value; i++)
            {
                EntityData data = effectData.Value;
                if (data != null)
                {
                    int entityId;
                    // A non-empty fn sends the data wrapped in EntityLuaData; otherwise the plain
                    // user data goes to ShowEmptyEntity.
                    if (!string.IsNullOrEmpty(data.fn))
                    {
                        entityId=ClientApp.Entity.ShowEntity(data.AssetName, data.GroupName,
                               new EntityLuaData(data.fn, data.UserData));
                    }
                    else
                    {
                        entityId = ClientApp.Entity.ShowEmptyEntity(data.AssetName, data.GroupName, data.UserData);
                    }
                    
                    waitShowEntityIDList.Add(entityId);
                }
            }
        }

        /// <summary>
        /// Removes the first matching id. The false result lets the success handler ignore entities
        /// shown by others.
        /// </summary>
        private bool RemoveWaitShowEntityIDListID(int id)
        {
            for (int i = 0; i < waitShowEntityIDList.Count; i++)
            {
                if (waitShowEntityIDList[i] == id)
                {
                    waitShowEntityIDList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs args = e as ShowEntitySuccessEventArgs;
            if (args == null)
            {
                return;
            }
            
            // Each arriving effect is hidden straight away, so that all of them appear and launch
            // together once the last one has loaded.
            if (RemoveWaitShowEntityIDListID(args.Entity.Id))
            {
                GameObject go = args.Entity.Handle as GameObject;
                go.SetActive(false);
                effectList.Add(args.Entity);
                if (waitShowEntityIDList.Count == 0)
                {
                    PlayEffect();
                }
            }
        }

        private void OnShowEntityFailure(object sender, GameEventArgs e)
        {
            ShowEntityFailureEventArgs args = e as ShowEntityFailureEventArgs;
            if (args == null)
            {
                return;
            }
            // Only a failure of an effect this task asked for sets this flag. OnUpdate then returns
            // Failure.
            if (!waitShowEntityIDList.Contains(args.EntityId))
            {
                return;
            }
            IsError = true;
        }


        /// <summary>
        /// Walks the groups in the order given and returns the first unit within ArriveDistance of
        /// pos that was not hit before, recording it. At most one unit is returned per call, so a
        /// projectile hits at most one new unit per tween update.
        /// </summary>
        private Entity CheckDistance(Vector3 pos)
        {
            for (int j = 0; j < targetGroups.Value.Count; j++)
            {
                string groupName = targetGroups.Value[j];
                // Group names that the entity manager does not know are skipped silently.
                if (ClientApp.Entity.HasEntityGroup(groupName))
                {
                    var group = ClientApp.Entity.GetEntityGroup(groupName);
                    var entities = group.GetAllEntities();
                    for (int i = 0; i < entities.Length; i++)
                    {
                        Entity entity = entities[i] as Entity;
                        // A unit already hit in this run is skipped.
                        if (HistoryEntityIDList.Contains(entity.Id))
                            continue;
                        float dis = Vector3.Distance(entity.transform.position, pos);
                        if (dis < ArriveDistance.Value)
                        {
                            HistoryEntityIDList.Add(entity.Id);
                            return entity;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs once every requested effect has loaded. Each effect starts at the owner's position
        /// and flies distance units along its own angle.
        /// </summary>
        private void PlayEffect()
        {
            var totalAngle = ViewAngle.Value * 2;
            // Spreads Count effects evenly across twice ViewAngle, rounded down to whole degrees:
            // Count 5 and ViewAngle 90 give a step of floor(180 / 4) = 45. With Count 1 the
            // divisor is zero and only the first effect is fired, so the step is never used and
            // that effect flies straight ahead.
            var angleStep = Mathf.Floor(totalAngle / (Count.Value - 1));

            // With Count 5 and ViewAngle 90, startAngleStep goes 0, 45, 90, 135, 180, so the
            // angles passed below are -90, -45, 0, 45, 90. With Count 1 it starts at ViewAngle and
            // gives 0.
            float startAngleStep = Count.Value > 1 ? 0 : ViewAngle.Value;
            for (int i=0;i< effectList.Count; i++)
            {
                var entity = effectList[i];
                GameObject go = entity.Handle as GameObject;
                go.transform.position = transform.position;
                go.SetActive(true);
                var targetPos = GetDistancePoint(startAngleStep - ViewAngle.Value, distance.Value);
                // This local tween shadows the field, so each closure below works on its own
                // effect's tween.
                var tween =go.transform.DOMove(targetPos, MoveSpeed.Value).SetEase(Ease.Linear).SetSpeedBased();
                go.transform.LookAt(targetPos);

                // Checks for a hit each time the tween updates. Every Behavior on the hit unit
                // receives "Damage".
                tween.OnUpdate(() =>
                {
                    Entity hitEntity = CheckDistance(go.transform.position);
                    if(hitEntity!=null)
                    {
                        var behaviors= hitEntity.gameObject.GetComponents<Behavior>();
                        for(int j=0;j< behaviors.Length;j++)
                        {
                            behaviors[j].SendEvent("Damage");
                        }
                        // Without IsAcross the first hit completes the tween at once, which runs
                        // OnComplete and hides the effect. With IsAcross it keeps flying to its
                        // end point.
                        if(!IsAcross.Value)
                            tween.Complete();
                    }
                });
                // Hides the finished effect and removes it from effectList; the last one removed
                // marks the task complete.
                tween.OnComplete(() =>
                {
                    if (ClientApp.Entity.HasEntity(entity.Id))
                    {
                        ClientApp.Entity.HideEntity(entity.Id);
                    }
                    effectList.Remove(entity);

                    if (effectList.Count == 0)
                    {
                        IsComplete = true;
                    }
                });


                startAngleStep += angleStep;
            }

        }

        /// <summary>
        /// Hides effects still in flight when the task ends early. Finished effects were already
        /// removed from effectList.
        /// </summary>
        public override void OnEnd()
        {
           
            base.OnEnd();
            for (int i = 0; i < effectList.Count; i++)
            {
                if (ClientApp.Entity.HasEntity(effectList[i].Id))
                {
                    ClientApp.Entity.HideEntity(effectList[i].Id);
                }
            }
        }

        /// <summary>
        /// Hides leftovers and clears all run state. Unsubscribing is guarded by Check because
        /// OnUpdate may already have done it.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            for (int i = 0; i < effectList.Count; i++)
            {
                if (ClientApp.Entity.HasEntity(effectList[i].Id))
                {
                    ClientApp.Entity.HideEntity(effectList[i].Id);
                }
            }
            effectList.Clear();
            HistoryEntityIDList.Clear();
            waitShowEntityIDList.Clear();
            tween = null;
            IsComplete = false;
            IsError = false;

            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }

        /// <summary>
        /// Failure is checked before completion, so an error in any requested show fails the task
        /// even after some effects finished.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (IsError || effectData.Value==null)
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
                return TaskStatus.Failure;
            }
            if (IsComplete)
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }


    /// <summary>
    /// Sends one projectile from the owner to the position TagetEntityID held at launch, or to one
    /// of its children, and damages that entity on arrival.
    /// </summary>
    [TaskCategory("D3")]
    public class PlayFollowEffect : LauncherBase
    {
        public SharedInt TagetEntityID = -1;
        public SharedFloat ViewAngle = 90;
        public SharedInt Count = 1;
        public SharedFloat ArriveDistance = 0.5f;
        /// <summary>
        /// Also passed through SetSpeedBased, so it acts as a speed in units per second, not as a
        /// duration.
        /// </summary>
        public SharedFloat Duration = 10;
        public SharedFloat distance = 20;
        public SharedBool IsAcross = false;
        public SharedString HitChild;
        public SharedEntityData effectData;

        List<GameFramework.Entity.IEntity> effectList = new List<GameFramework.Entity.IEntity>();

        Tweener tween;
        /// <summary>
        /// The one show request that this task waits for. Events for any other id are ignored.
        /// </summary>
        int waitShowEntityID = -1;

        bool IsComplete = false;
        bool IsError = false;
        Entity effect;
        public Vector3 GetDistancePoint(float angle, float dis)
        {
            Transform t = transform;
            Vector3 direction = t.forward;
            direction = Quaternion.Euler(0, angle, 0) * direction;
            Ray ray = new Ray();
            ray.origin = t.position;
            ray.direction = direction;
            return ray.GetPoint(dis);
        }

        public override void OnAwake()
        {
            base.OnAwake();
        }
        public override void OnStart()
        {
            base.OnStart();
            IsComplete = false;
            IsError = false;
            effectList.Clear();

            if (!ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (!ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Subscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }

            EntityData data = effectData.Value;
            if (data != null)
            {
                // The effect is shown through ShowEmptyEntity with no user data. A null effectData
                // makes OnUpdate fail.
                waitShowEntityID=  ClientApp.Entity.ShowEmptyEntity(data.AssetName, data.GroupName, null);
            }
        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs args = e as ShowEntitySuccessEventArgs;
            if (args == null)
            {
                return;
            }

            if (waitShowEntityID!= args.Entity.Id)
            {
                return;
            }
            
                // The effect stays hidden until PlayEffect has placed and aimed it.
                GameObject go = args.Entity.gameObject;
                go.SetActive(false);
                effect =args.Entity;
              PlayEffect();
        }

        private void OnShowEntityFailure(object sender, GameEventArgs e)
        {
            ShowEntityFailureEventArgs args = e as ShowEntityFailureEventArgs;
            if (args == null)
            {
                return;
            }
            if (waitShowEntityID != args.EntityId)
            {
                return;
            }
            Debug.LogError(args.ErrorMessage);
            IsError = true;
        }


        /// <summary>
        /// Fails and hides the effect at once if the target is gone by the time the effect has
        /// loaded.
        /// </summary>
        private void PlayEffect()
        {

            if(!ClientApp.Entity.HasEntity(TagetEntityID.Value))
            {
                IsError = true;
                ClientApp.Entity.SafeHideEntity(effect.Id);
                return;
            }

            var entity = ClientApp.Entity.GetEntity(TagetEntityID.Value);

            // Aims at a child found by FindName with the HitChild name. If HitChild is empty or
            // nothing is found, it aims at the target's root object.
            GameObject child = null;
            if (!string.IsNullOrEmpty(HitChild.Value))
            {
                child = entity.gameObject.FindName(HitChild.Value);
            }
            if (child==null)
            {
                child= entity.gameObject;
            }

            // The end point is read once, so the projectile flies to where the target was at
            // launch and does not track later movement.
            Vector3 endPoint = child.transform.position;
            effect.gameObject.SetActive(true);
            effect.transform.position = transform.position;
            effect.transform.LookAt(endPoint);
           
            var tween = effect.transform.DOMove(endPoint, Duration.Value).SetEase(Ease.Linear).SetSpeedBased();

            // If the target disappears mid-flight, the effect is moved to the origin and hidden,
            // and the task fails. Kill(false) stops the tween without running OnComplete, so no
            // damage is sent.
            tween.OnUpdate(() =>
            {
                if (!ClientApp.Entity.HasEntity(entity.Id))
                {
                    if (ClientApp.Entity.HasEntity(effect.Id))
                    {
                        effect.transform.position = new Vector3(0, 0, 0);
                        ClientApp.Entity.HideEntity(effect.Id);
                    }
                    IsError = true;
                    tween.Kill(false);
                }
            });
            // On arrival the effect is moved to the origin and hidden, then every Behavior on the
            // target gets "Damage" before the task is marked complete.
            tween.OnComplete(() =>
            {
                if (ClientApp.Entity.HasEntity(effect.Id))
                {
                    effect.transform.position = new Vector3(0, 0, 0);
                    ClientApp.Entity.HideEntity(effect.Id);
                }
                var behaviors = entity.gameObject.GetComponents<Behavior>();
                for (int i = 0; i < behaviors.Length; i++)
                {
                    behaviors[i].SendEvent("Damage");
                }

                IsComplete = true;
            });
        }

        /// <summary>
        /// Clears the flags and unsubscribes. The Check guards cover the case where OnUpdate
        /// already unsubscribed.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            effectList.Clear();
            tween = null;
            IsComplete = false;
            IsError = false;

            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }

        /// <summary>
        /// Same status rules as the fan task: error or missing effectData fails first, then
        /// completion succeeds. Either final status drops the event subscriptions.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (IsError || effectData.Value == null)
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
                return TaskStatus.Failure;
            }
            if (IsComplete)
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);

                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }

    /// <summary>
    /// Listens for "DamageResult" events on the owning behavior from start to end. The task never
    /// finishes by itself.
    /// </summary>
    public class PlaySkillResult : Action
    {
        public SharedInt HP;
        Entity entity;
        GameObject target;
        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            Owner.UnregisterEvent<List<BaseSkillResult>>("DamageResult", OnDamage);
        }
        /// <summary>
        /// The Entity on this GameObject is looked up on each start and is null when there is none.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            target = null;
            entity = gameObject.GetComponent<Entity>();

            // Registering here and unregistering in OnEnd keeps one handler per run.
            Owner.RegisterEvent<List<BaseSkillResult>>("DamageResult", OnDamage);
        }

        private void OnDamage(List<BaseSkillResult> results)
        {
        }

        /// <summary>
        /// Always Running, so the task ends only when the tree interrupts or aborts it.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Running;
        }
    }
}
