/*
 * Two behavior-tree conditions test line of sight from the agent to game entities through
 * MovementUtility.WithinSight. CanSeeEntity checks one entity whose ID comes from TagetEntityID.
 * On success it turns the agent toward that entity and writes the ID to returnEntityID.
 * CanSeeEntitys checks every entity in the named entity groups and fills returnEntityIDList with
 * the IDs in sight. Both use the same offset, field-of-view, view-distance and ignore-mask
 * settings, and draw a sight cone as an editor gizmo.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Entity;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityGameFramework.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;
using DG.Tweening;
using Game.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Check to see if the any objects are within sight of the agent.")]
    [TaskCategory("D3")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=11")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
    public class CanSeeEntity : Conditional
    {
        [Tooltip("The raycast offset relative to the pivot position")]
        public SharedVector3 offset;
        [Tooltip("The target raycast offset relative to the pivot position")]
        public SharedVector3 targetOffset;
        [Tooltip("The offset to apply to 2D angles")]
        public SharedFloat angleOffset2D;
        public SharedInt returnEntityID;
        [Tooltip("The LayerMask of the objects to ignore when performing the line of sight check")]
        public LayerMask ignoreLayerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
        [Tooltip("The field of view angle of the agent (in degrees)")]
        public SharedFloat fieldOfViewAngle = 90;
        [Tooltip("The distance that the agent can see")]
        public SharedFloat viewDistance = 1000;
        /// <summary>
        /// -1 means no target, and OnUpdate fails at once for it.
        /// </summary>
        public SharedInt TagetEntityID = -1;
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Each early return guards the next step: GetEntity is reached only for an ID that is set
        /// and that HasEntity accepts, and the sight test only runs for an entity whose Handle is a
        /// GameObject.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (TagetEntityID == null)
            {
                return TaskStatus.Failure;
            }
            if (TagetEntityID.Value == -1)
            {
                return TaskStatus.Failure;
            }
            if (!ClientApp.Entity.HasEntity(TagetEntityID.Value))
            {
                return TaskStatus.Failure;
            }
            IEntity entity = ClientApp.Entity.GetEntity(TagetEntityID.Value);
            GameObject go = entity.Handle as GameObject;
            if (go == null)
            {
                return TaskStatus.Failure;
            }
            var result = MovementUtility.WithinSight(transform,offset.Value, fieldOfViewAngle.Value, viewDistance.Value, go, targetOffset.Value, ignoreLayerMask);
            // A null result from WithinSight counts as not seen.
            if (result == null)
            {
                return TaskStatus.Failure;
            }
            // Runs before the ID is written. It starts a 0.1-second DOTween rotation constrained
            // to the Y axis, so a new tween begins on every successful tick.
            transform.DOLookAt(go.transform.position, 0.1f, AxisConstraint.Y);//看着这个物体
            returnEntityID.Value = entity.Id;
            return TaskStatus.Success;
        }

        /// <summary>
        /// Restores the inspector defaults. Assigning plain ints, floats and vectors replaces each
        /// shared variable with a new one through implicit conversion, rather than setting Value on
        /// the existing one.
        /// </summary>
        public override void OnReset()
        {
            returnEntityID = -1;
            fieldOfViewAngle = 90;
            viewDistance = 1000;
            offset = Vector3.zero;
            targetOffset = Vector3.zero;
            angleOffset2D = 0;
        }
        /// <summary>
        /// Draws the sight cone from the task owner's transform in the editor.
        /// </summary>
        public override void OnDrawGizmos()
        {
            MovementUtility.DrawLineOfSight(Owner.transform, offset.Value, fieldOfViewAngle.Value, angleOffset2D.Value, viewDistance.Value);
        }
    }

    [TaskDescription("Check to see if the any objects are within sight of the agent.")]
    [TaskCategory("D3")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=11")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
    public class CanSeeEntitys : Conditional
    {
        [Tooltip("The raycast offset relative to the pivot position")]
        public SharedVector3 offset;
        [Tooltip("The target raycast offset relative to the pivot position")]
        public SharedVector3 targetOffset;
        [Tooltip("The offset to apply to 2D angles")]
        public SharedFloat angleOffset2D;
        [Tooltip("The object that is within sight")]
        public SharedGameObject returnedObject;
        public SharedStringList targetGroups;
        public SharedIntList returnEntityIDList;
        [Tooltip("The LayerMask of the objects to ignore when performing the line of sight check")]
        public LayerMask ignoreLayerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
        [Tooltip("The field of view angle of the agent (in degrees)")]
        public SharedFloat fieldOfViewAngle = 90;
        [Tooltip("The distance that the agent can see")]
        public SharedFloat viewDistance = 1000;
        public SharedInt TagetEntityID = -1;
        /// <summary>
        /// Fails when either shared list is unset. Otherwise it clears the results, then tests
        /// every entity with a GameObject handle in every listed group. No de-duplication is done,
        /// so an entity returned by two listed groups, or a group named twice, is added once per
        /// occurrence.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (returnEntityIDList.Value == null || targetGroups.Value == null)
            {
                return TaskStatus.Failure;
            }
            // The list is emptied and refilled in place rather than replaced, so every holder of
            // this same List instance sees only this tick's IDs.
            returnEntityIDList.Value.Clear();
            for (int i = 0; i < targetGroups.Value.Count; i++)
            {
                string group = targetGroups.Value[i];
                // Group names the entity manager does not know are skipped rather than failing the
                // task.
                if (ClientApp.Entity.HasEntityGroup(group))
                {
                    var data = ClientApp.Entity.GetEntityGroup(group);
                    var list = data.GetAllEntities();
                    for (int j = 0; j < list.Length; j++)
                    {
                        GameObject go = list[j].Handle as GameObject;
                        if (go != null)
                        {
                            var result = MovementUtility.WithinSight(transform, offset.Value, fieldOfViewAngle.Value, viewDistance.Value, go, targetOffset.Value, ignoreLayerMask);
                            if (result != null)
                            {
                                returnEntityIDList.Value.Add(list[j].Id);//这里必须节点那写死，共享变量的逻辑引用地址
                            }
                        }
                    }
                }

            }
            // Success needs at least one visible entity. An empty targetGroups list therefore
            // gives Failure.
            if (returnEntityIDList.Value == null || returnEntityIDList.Value.Count == 0)
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
        /// <summary>
        /// Empties the result list in place instead of assigning a new one, then restores the
        /// numeric and offset defaults.
        /// </summary>
        public override void OnReset()
        {
            if (returnEntityIDList.Value != null)
            {
                returnEntityIDList.Value.Clear();
            }
            fieldOfViewAngle = 90;
            viewDistance = 1000;
            offset = Vector3.zero;
            targetOffset = Vector3.zero;
            angleOffset2D = 0;
        }
        public override void OnDrawGizmos()
        {
            MovementUtility.DrawLineOfSight(Owner.transform, offset.Value, fieldOfViewAngle.Value, angleOffset2D.Value, viewDistance.Value);
        }
    }
}
