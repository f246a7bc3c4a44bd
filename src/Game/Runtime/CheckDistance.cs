/*
 * A condition that succeeds while an entity, or a named child of it, is within Distance of a check
 * object. The check object falls back to the agent's own GameObject when none is set. The target
 * is resolved once in OnStart and cleared in OnEnd and OnReset, so each run looks it up afresh.
 */
using GameFramework;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityGameFramework.Runtime;
using Game.Runtime;
using GameFramework.Entity;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class CheckDistance : Conditional
    {
        public SharedInt EntityID = -1;
        public SharedString ChildName = string.Empty;
        public SharedGameObject checkGameObject;
        public SharedFloat Distance = 0.2f;

        private GameObject _checkGameObject;
        private GameObject target;

        public CheckDistance()
        {
        }
        public override void OnAwake()
        {
            base.OnAwake();
        }
        public override void OnEnd()
        {
            base.OnEnd();
            target = null;
        }
        public override void OnReset()
        {
            base.OnReset();
            target = null;
        }
        public override void OnStart()
        {
            base.OnStart();
            target = null;
            // A missing entity returns before anything else is set. This leaves target null, so
            // OnUpdate fails.
            if (!ClientApp.Entity.HasEntity(EntityID.Value))
            {
                return;
            }
            var data = ClientApp.Entity.GetEntity(EntityID.Value);
            var go = data.gameObject;
            if (!string.IsNullOrEmpty(ChildName.Value))
            {
                // Transform.Find searches only below this entity, and a missing child also leaves
                // target null.
                var child = go.transform.Find(ChildName.Value);
                if (child != null)
                {
                    target = child.gameObject;
                }
            }
            else
            {
                target = go;
            }

            // GetDefaultGameObject returns the task's own GameObject when the shared value is
            // null.
            _checkGameObject = GetDefaultGameObject(checkGameObject.Value);
        }
        public override TaskStatus OnUpdate()
        {
            if (target == null)
            {
                return TaskStatus.Failure;
            }
            // Inclusive: with Distance 0.2, objects exactly 0.2 apart succeed.
            if (Vector3.Distance(target.transform.position, _checkGameObject.transform.position) <= Distance.Value)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }



    }
}
