/*
 * Drives the seeking object along the NavMesh toward an entity chosen by TargetEntityID, or toward
 * a named node inside it. OnStart resolves the target once and sets the first destination.
 * OnUpdate sets the destination again on every tick, runs at 1.5 times speed while more than 1
 * unit away, and on arrival turns to face the target over 0.1 s and returns Success. A missing
 * target or node leaves target null, so the task fails.
 */
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine.AI;


namespace Game.Runtime
{
    [TaskDescription("Seek the target specified using the Unity NavMesh.")]
    [TaskCategory("D3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=3")]
    public class Seek : NavMeshMovement
    {
        /// <summary>
        /// Receives the resolved target object so that other tasks can read it.
        /// </summary>
        public SharedGameObject Test;

        private GameObject target;

        public SharedInt TargetEntityID = -1;
        public SharedString ChildName = string.Empty;

        bool IsError;

        UnityGameFramework.Runtime.Entity targetEntity;

        UnityGameFramework.Runtime.Entity entity;

        GameObject seekgo;

        public override void OnStart()
        {
            base.OnStart();
            // With an unknown target ID nothing is set up, and the update fails.
            target = null;
            if (!ClientApp.Entity.HasEntity(TargetEntityID.Value))
            {
                return;
            }
            seekgo = GetDefaultGameObject(SeekGameObject.Value);
            entity = seekgo.GetComponent<UnityGameFramework.Runtime.Entity>();
            targetEntity = ClientApp.Entity.GetEntity(TargetEntityID.Value);
            GameObject targetgo = targetEntity.gameObject;
            if (!string.IsNullOrEmpty(ChildName.Value))
            {
                // Transform.Find matches a child name or path relative to the target. If it finds
                // nothing, target stays null and OnUpdate fails.
                Transform play_node = targetgo.transform.Find(ChildName.Value);
                if (play_node != null)
                {
                    target = play_node.gameObject;
                }
            }
            else
            {
                target = targetgo;
            }

            if (target != null)
            {
                Test.Value = target;
                SetDestination(Target());

            }
        }

        public override TaskStatus OnUpdate()
        {
            if (target == null)
            {
                return TaskStatus.Failure;
            }

            // A seeker that is its own target succeeds at once, without moving.
            if (entity.Id == targetEntity.Id)
            {
                return TaskStatus.Success;
            }

            if (HasArrived())
            {
                transform.DOLookAt(Target(), 0.1f);
                return TaskStatus.Success;
            }

            // Example with speed 4: at distance 3 the agent moves at 6; at distance 0.8 it moves
            // at 4.
            if (Vector3.Distance(seekgo.transform.position, Target()) > 1)
            {
                navMeshAgent.speed = speed.Value * 1.5f;
            }
            else
            {
                navMeshAgent.speed = speed.Value;
            }
            SetDestination(Target());

            return TaskStatus.Running;
        }

        private Vector3 Target()
        {
            return target.transform.position;
        }

        public override void OnReset()
        {
            base.OnReset();
            // Back to -1, the value that OnStart treats as having no target.
            TargetEntityID = -1;
        }


        public override void OnEnd()
        {
            // The base OnEnd is skipped when there is no agent or its object is inactive, since
            // Unity's NavMeshAgent rejects path calls while it is inactive.
            if (navMeshAgent == null || !navMeshAgent.gameObject.activeInHierarchy)
            {
                return;
            }
            base.OnEnd();
        }


        public override void OnBehaviorComplete()
        {

        }
    }
}
