/*
 * Sends a named event with up to three arguments to the behavior trees on a target entity's
 * GameObject and its children. OnStart resolves the entity and collects its trees, and marks an
 * error if either step finds nothing. OnUpdate then sends once and returns Success, or Failure on
 * error.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class SendEvent : Action
    {
        public SharedString eventName;
        public SharedInt group;
        [SharedRequired]
        public SharedVariable argument1;
        [SharedRequired]
        public SharedVariable argument2;
        [SharedRequired]
        public SharedVariable argument3;
        public SharedInt entityID = -1;
        public SharedBool IsAllGroup = false;
        private BehaviorTree behaviorTree;
        private GameObject targetGameObject;
        private Behavior[] behaviorTrees;
        bool IsError;
        public override void OnStart()
        {
            IsError = false;
            targetGameObject = null;

            // An ID with no entity leaves targetGameObject null, so the task fails.
            if (ClientApp.Entity.HasEntity(entityID.Value))
            {
                UnityGameFramework.Runtime.Entity entity = ClientApp.Entity.GetEntity(entityID.Value);
                targetGameObject = entity.gameObject;
            }
            if (targetGameObject == null)
            {
                IsError = true;
                return;
            }

            // Trees are collected once at start; a tree added later does not receive the event
            // from this run.
            behaviorTrees = targetGameObject.GetComponentsInChildren<Behavior>();

            if (behaviorTrees.Length == 0)
            {
                IsError = true;
                return;

            }
        }

        /// <summary>
        /// 发送事件，用来实现动作树之间的调用
        /// </summary>
        void _SendEvent()
        {
            for (int i = 0; i < behaviorTrees.Length; i++)
            {
                Behavior behaviorTree = behaviorTrees[i];
                // Only trees whose Group equals group get the event, unless IsAllGroup sends it to
                // all of them.
                if (behaviorTree.Group == group.Value || IsAllGroup.Value)
                {
                    // The first unset argument decides how many are sent. If argument1 is set and
                    // argument2 is not, one argument goes out and argument3 is ignored even when
                    // set.
                    if (argument1 == null || argument1.IsNone)
                    {
                        behaviorTree.SendEvent<object>(eventName.Value, null);
                    }
                    else if (argument2 == null || argument2.IsNone)
                    {
                        behaviorTree.SendEvent(eventName.Value, argument1.GetValue());
                    }
                    else if (argument3 == null || argument3.IsNone)
                    {
                        behaviorTree.SendEvent(eventName.Value, argument1.GetValue(), argument2.GetValue());
                    }
                    else
                    {
                        behaviorTree.SendEvent(eventName.Value, argument1.GetValue(), argument2.GetValue(), argument3.GetValue());
                    }
                }

            }
        }

        public override TaskStatus OnUpdate()
        {
            if (IsError)
            {
                return TaskStatus.Failure;
            }
            _SendEvent();

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            targetGameObject = null;
            IsError = false;
            // The event name is cleared too, so a reset task has to be configured again.
            eventName = string.Empty;
        }
    }
}
