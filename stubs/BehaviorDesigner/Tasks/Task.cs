// Stand-in for Behavior Designer's Task, Action, Conditional, TaskStatus and the Sequence/Selector composites (replacement for Behavior Designer).
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running,
    }

    /// <summary>
    /// A node of a behaviour tree. OnAwake runs once when the tree first starts; each run of the task
    /// is OnStart, OnUpdate every tick while it returns Running, then OnEnd.
    /// </summary>
    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        /// <summary>The tree this task belongs to.</summary>
        public Behavior Owner { get; internal set; }

        internal string friendlyName;
        internal bool running;

        internal void Attach(Behavior owner, GameObject go)
        {
            Owner = owner;
            gameObject = go;
            transform = go != null ? go.transform : null;
        }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnPause(bool paused)
        {
        }

        public virtual void OnConditionalAbort()
        {
        }

        public virtual float GetPriority()
        {
            return 0f;
        }

        public virtual float GetUtility()
        {
            return 0f;
        }

        /// <summary>Called on every task when the whole tree has ended.</summary>
        public virtual void OnBehaviorComplete()
        {
        }

        /// <summary>Puts the task's fields back to their defaults (not called by the tree itself).</summary>
        public virtual void OnReset()
        {
        }

        public virtual void OnDrawGizmos()
        {
        }

        /// <summary>Returns go, or the tree's own GameObject when go is null.</summary>
        protected GameObject GetDefaultGameObject(GameObject go)
        {
            return go == null ? gameObject : go;
        }

        protected T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual IEnumerable<Task> Children
        {
            get { yield break; }
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    /// <summary>A task that runs child tasks.</summary>
    public abstract class Composite : Task
    {
        internal readonly List<Task> children = new List<Task>();
        internal int index;

        public override void OnStart()
        {
            index = 0;
        }

        /// <summary>Runs children from the current one; a child that is still running ends the tick.</summary>
        internal abstract TaskStatus Execute(Behavior tree, int generation);

        internal override IEnumerable<Task> Children
        {
            get { return children; }
        }
    }

    /// <summary>Runs its children in order until one fails (Failure) or all succeed (Success).</summary>
    public class Sequence : Composite
    {
        internal override TaskStatus Execute(Behavior tree, int generation)
        {
            while (index < children.Count)
            {
                TaskStatus s = tree.RunTask(children[index], generation);
                if (s == TaskStatus.Running || !tree.IsGeneration(generation))
                {
                    return TaskStatus.Running;
                }
                if (s == TaskStatus.Failure)
                {
                    return TaskStatus.Failure;
                }
                index++;
                if (tree.IsPaused)
                {
                    return TaskStatus.Running;
                }
            }
            return TaskStatus.Success;
        }
    }

    /// <summary>Runs its children in order until one succeeds (Success) or all fail (Failure).</summary>
    public class Selector : Composite
    {
        internal override TaskStatus Execute(Behavior tree, int generation)
        {
            while (index < children.Count)
            {
                TaskStatus s = tree.RunTask(children[index], generation);
                if (s == TaskStatus.Running || !tree.IsGeneration(generation))
                {
                    return TaskStatus.Running;
                }
                if (s == TaskStatus.Success)
                {
                    return TaskStatus.Success;
                }
                index++;
                if (tree.IsPaused)
                {
                    return TaskStatus.Running;
                }
            }
            return TaskStatus.Failure;
        }
    }
}
