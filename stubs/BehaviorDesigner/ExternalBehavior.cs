// Stand-in for Behavior Designer's ExternalBehavior tree assets (replacement for Behavior Designer).
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.StandIn;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A tree asset (.asset JSON, format in TreeReader.cs). Each Behavior that runs it gets its own
    /// tasks and a copy of its variables; the asset's own tasks exist for FindTaskWithName.
    /// </summary>
    public abstract class ExternalBehavior : ScriptableObject, IJsonAsset
    {
        BehaviorSource behaviorSource = new BehaviorSource();
        bool initialized;

        public BehaviorSource BehaviorSource
        {
            get
            {
                if (string.IsNullOrEmpty(behaviorSource.behaviorName))
                {
                    behaviorSource.behaviorName = name;
                }
                return behaviorSource;
            }
            set
            {
                behaviorSource = value ?? new BehaviorSource();
                initialized = false;
            }
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        public void FromJson(string json)
        {
            BehaviorSource = TreeReader.ReadSource(json, name);
        }

        public BehaviorSource GetBehaviorSource()
        {
            return BehaviorSource;
        }

        public void SetBehaviorSource(BehaviorSource source)
        {
            BehaviorSource = source;
        }

        public Object GetObject()
        {
            return this;
        }

        public string GetOwnerName()
        {
            return name;
        }

        /// <summary>Creates the asset's own task objects.</summary>
        public void Init()
        {
            if (!initialized)
            {
                behaviorSource.BuildTasks(null, null);
                initialized = true;
            }
        }

        public SharedVariable GetVariable(string name)
        {
            return behaviorSource.GetVariable(name);
        }

        public void SetVariable(string name, SharedVariable item)
        {
            behaviorSource.SetVariable(name, item);
        }

        public void SetVariableValue(string name, object value)
        {
            behaviorSource.SetVariableValue(name, value);
        }

        /// <summary>The first task whose "name" in the tree file is name, or null.</summary>
        public Task FindTaskWithName(string name)
        {
            var all = FindTasksWithName(name);
            return all.Count > 0 ? all[0] : null;
        }

        public List<Task> FindTasksWithName(string name)
        {
            Init();
            return behaviorSource.FindTasksWithName(name);
        }
    }

    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
