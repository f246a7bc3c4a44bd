/*
 * A condition that succeeds when a world position lies within Distance of a check object. The
 * check object defaults to the agent's own GameObject when checkGameObject is unset.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class CheckDistancePos : Conditional
    {
        public SharedVector3 pos;
        public SharedGameObject checkGameObject;
        public SharedFloat Distance = 0.2f;

        private GameObject _checkGameObject;

        private GameObject target;

        public CheckDistancePos()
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
            _checkGameObject = GetDefaultGameObject(checkGameObject.Value);
        }
        public override TaskStatus OnUpdate()
        {
            // A zero position succeeds at once, without any distance test.
            if (pos.Value == Vector3.zero)
            {
                return TaskStatus.Success;
            }
            // Inclusive comparison: with Distance 0.2, points exactly 0.2 apart succeed.
            if (Vector3.Distance(pos.Value, _checkGameObject.transform.position) <= Distance.Value)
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
