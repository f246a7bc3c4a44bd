/*
 * Two behavior-tree conditions decide whether entities are within hearing range, measured as
 * straight-line distance from the agent with no obstacle test. CanHearEntity checks one entity by
 * ID and writes that ID to returnEntityID. CanHearEntitys checks either every entity in named
 * groups or a given list of IDs, chosen by IsGroup, and collects the IDs in range into
 * returnObjects. Range is strict, so an entity exactly at hearingRadius is not heard.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using GameFramework.Entity;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanHearObjectIcon.png")]
    public class CanHearEntity : Conditional
    {

        public SharedInt returnEntityID;
        public SharedFloat hearingRadius = 50;
        /// <summary>
        /// -1 means no target and makes OnUpdate fail.
        /// </summary>
        public SharedInt targetEntityID = -1;
        public override TaskStatus OnUpdate()
        {
            if (targetEntityID == null || targetEntityID.Value == -1)
            {
                return TaskStatus.Failure;
            }
            if (!ClientApp.Entity.HasEntity(targetEntityID.Value))
            {
                return TaskStatus.Failure;   
            }
            IEntity entity = ClientApp.Entity.GetEntity(targetEntityID.Value);
            GameObject go = entity.Handle as GameObject;
            if (go == null)
            {
                return TaskStatus.Failure;
            }
            // Strict comparison: with hearingRadius 50, an entity 49.9 units away succeeds and one
            // at exactly 50 fails.
            if (Vector3.Distance(go.transform.position, this.transform.position) < hearingRadius.Value)
            {
                returnEntityID.Value = entity.Id;
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        public override void OnDrawGizmos()
        {

        }

        /// <summary>
        /// Restores the 50-unit radius and the -1 target. returnEntityID keeps its current value.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            hearingRadius = 50;
            targetEntityID = -1;
        }
    }

    [TaskCategory("D3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanHearObjectIcon.png")]
    public class CanHearEntitys : Conditional
    {
        public SharedStringList targetGroups;
        public SharedIntList targetEntityIDList;
        public SharedIntList returnObjects;
        public SharedFloat hearingRadius = 50;
        /// <summary>
        /// True reads targetGroups; false reads targetEntityIDList instead.
        /// </summary>
        public SharedBool IsGroup = false;

        public override TaskStatus OnUpdate()
        {
            // Fails without clearing anything when the result list is unset, or when group mode is
            // on without a group list. In ID mode a null ID list is allowed and simply yields no
            // results.
            if (returnObjects == null || returnObjects.Value == null || (IsGroup.Value && targetGroups.Value == null))
            {
                return TaskStatus.Failure;
            }
            // Emptied in place on every evaluation, so IDs from the previous one never remain.
            returnObjects.Value.Clear();
            if (IsGroup.Value)
            {
                for (int i = 0; i < targetGroups.Value.Count; i++)
                {
                    string group = targetGroups.Value[i];
                    if (ClientApp.Entity.HasEntityGroup(group))
                    {
                        var data = ClientApp.Entity.GetEntityGroup(group);
                        var list = data.GetAllEntities();
                        for (int j = 0; j < list.Length; j++)
                        {
                            GameObject go = list[j].Handle as GameObject;
                            if (go != null)
                            {
                                if (Vector3.Distance(go.transform.position, this.transform.position) < hearingRadius.Value)
                                {
                                    returnObjects.Value.Add(list[j].Id);//这里必须节点那写死，共享变量的逻辑引用地址
                                }
                            }
                        }
                    }

                }
            }
            else
            {
                if (targetEntityIDList != null)
                {
                    if (targetEntityIDList.Value != null)
                    {
                        for (int i = 0; i < targetEntityIDList.Value.Count; i++)
                        {
                            int entityID = targetEntityIDList.Value[i];
                            // IDs no longer known to the entity manager are skipped. This branch
                            // reads the entity's gameObject directly rather than its Handle.
                            if (ClientApp.Entity.HasEntity(entityID))
                            {
                                var data = ClientApp.Entity.GetEntity(entityID);
                                var go = data.gameObject;
                                if (Vector3.Distance(go.transform.position, this.transform.position) < hearingRadius.Value)
                                {
                                    returnObjects.Value.Add(data.Id);//这里必须节点那写死，共享变量的逻辑引用地址
                                }
                            }
                        }
                    }

                }
            }
            // Success needs at least one entity in range.
            if (returnObjects.Value.Count > 0)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        public override void OnDrawGizmos()
        {

        }

        public override void OnReset()
        {
            base.OnReset();
            hearingRadius = 50;
            // The shared lists are cleared in place rather than replaced, where they are assigned.
            if (targetGroups != null && targetGroups.Value != null)
            {
                targetGroups.Value.Clear();
            }
            if (returnObjects != null && returnObjects.Value != null)
            {
                returnObjects.Value.Clear();
            }
        }
    }
}
