/*
 * Runs one of several behavior trees on the same GameObject, chosen by SelectIndex from
 * BehaviorList. It reuses a Behavior component with a matching name or adds a new BehaviorTree. It
 * assigns the external behavior and group, can copy every shared variable of the owner tree into
 * it, and starts it. With waitForCompletion the task stays Running until that tree raises its end
 * event; otherwise it succeeds on the first update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;


namespace Game.Runtime
{
    [TaskCategory("D3")]
    [TaskIcon("BehaviorTreeReferenceIcon.png")]
    public class SelectBehavior : Action
    {
        public SharedBehaviorDataList BehaviorList;
        public SharedInt SelectIndex = 0;

        public SharedBool synchronizeVariables = false;
        public SharedBool waitForCompletion = false;

        private bool behaviorComplete;

        BehaviorData Current;
        private Behavior behavior;
        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (behavior != null)
            {
                behavior.OnBehaviorEnd -= BehaviorEnded;
            }
        }

        public override void OnReset()
        {
            base.OnReset();
        }

        public override void OnStart()
        {
            base.OnStart();

            // SelectIndex must be a valid index into BehaviorList.
            Current = BehaviorList.Value[SelectIndex.Value];

            behavior = null;
            Behavior[] behaviorTrees = gameObject.GetComponents<Behavior>();
            for (int i = 0; i < behaviorTrees.Length; i++)
            {
                // If several components share the name, the last one found is used.
                if (behaviorTrees[i].BehaviorName.CompareTo(Current.BehaviorName) == 0)
                {
                    behavior = behaviorTrees[i];
                }
            }

            if (behavior == null)
            {
                behavior = gameObject.AddComponent<BehaviorTree>();
            }
            behavior.BehaviorName = Current.BehaviorName;
            behavior.ExternalBehavior = Current.Behavior as ExternalBehavior;
            behavior.Group = Current.Group;
            // Auto-start is off so that enabling does not start the tree. Start is called at the
            // end, after variables are copied and the end handler is attached, so a tree that ends
            // at once still sets behaviorComplete.
            behavior.StartWhenEnabled = false;

            behavior.EnableBehavior();
            List<SharedVariable> sourceVariables = Owner.GetAllVariables();
            if (sourceVariables != null && synchronizeVariables.Value)
            {
                // Synchronize any shared variables.
                for (int i = 0; i < sourceVariables.Count; ++i)
                {
                    // Values are matched by variable name in the started tree.
                    behavior.SetVariableValue(sourceVariables[i].Name, sourceVariables[i]);
                }
            }

            // The end handler is added on each start when waiting and removed when the task ends.
            if (waitForCompletion.Value)
            {
                // Cleared before Start so that an end event from an earlier run does not count.
                behaviorComplete = false;
                behavior.OnBehaviorEnd += BehaviorEnded;
            }

            behavior.Start();


        }

        private void BehaviorEnded(Behavior behavior)
        {
            behaviorComplete = true;
        }

        public override TaskStatus OnUpdate()
        {
            if (behavior == null)
            {
                return TaskStatus.Failure;
            }
            if (waitForCompletion.Value && !behaviorComplete)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }
    }
}
