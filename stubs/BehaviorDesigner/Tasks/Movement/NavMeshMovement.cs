// Stand-in for the Behavior Designer Movement add-on's NavMeshMovement base task (replacement for Behavior Designer).
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    /// <summary>
    /// Base of tasks that move an object with its NavMeshAgent: OnStart finds (or adds) the agent of
    /// SeekGameObject (default: the tree's object), OnEnd and the end of the tree stop it.
    /// </summary>
    public abstract class NavMeshMovement : Action
    {
        /// <summary>The object that moves; the tree's own object when unset.</summary>
        public SharedGameObject SeekGameObject;
        /// <summary>Agent speed in units per second.</summary>
        public SharedFloat speed = 10;
        /// <summary>Distance to the destination that counts as arrived.</summary>
        public SharedFloat arriveDistance = 0.2f;

        protected NavMeshAgent navMeshAgent;
        Vector3 destination;
        bool hasDestination;

        public override void OnStart()
        {
            GameObject go = GetDefaultGameObject(SeekGameObject.Value);
            navMeshAgent = go.GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = go.AddComponent<NavMeshAgent>();
            }
            navMeshAgent.speed = speed.Value;
            navMeshAgent.isStopped = false;
            hasDestination = false;
        }

        /// <summary>Sends the agent toward target.</summary>
        protected bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            navMeshAgent.isStopped = false;
            navMeshAgent.SetDestination(target);
            return true;
        }

        /// <summary>True once the agent is within arriveDistance of its destination.</summary>
        protected bool HasArrived()
        {
            return hasDestination && Vector3.Distance(navMeshAgent.transform.position, destination) <= arriveDistance.Value;
        }

        protected void Stop()
        {
            if (navMeshAgent != null)
            {
                navMeshAgent.isStopped = true;
            }
            hasDestination = false;
        }

        public override void OnEnd()
        {
            Stop();
        }

        public override void OnBehaviorComplete()
        {
            Stop();
        }

        public override void OnReset()
        {
            speed = 10;
            arriveDistance = 0.2f;
        }
    }
}
