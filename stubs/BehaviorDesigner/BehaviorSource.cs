// Stand-in for Behavior Designer's BehaviorSource, the variables and tasks of one tree (replacement for Behavior Designer).
using System.Collections.Generic;
using System.Text.Json.Nodes;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorSource
    {
        public string behaviorName = "Behavior";

        /// <summary>The "root" task object of the tree file; null for an empty tree.</summary>
        internal JsonObject rootDefinition;
        internal readonly List<SharedVariable> variables = new List<SharedVariable>();
        internal Task rootTask;
        internal readonly List<Task> tasks = new List<Task>();
        internal readonly List<TreeReader.Binding> bindings = new List<TreeReader.Binding>();

        internal SharedVariable GetVariable(string name)
        {
            for (int i = 0; i < variables.Count; i++)
            {
                if (variables[i].Name == name)
                {
                    return variables[i];
                }
            }
            return null;
        }

        /// <summary>Adds or replaces the variable; task fields bound to the name now use item.</summary>
        internal void SetVariable(string name, SharedVariable item)
        {
            if (item == null)
            {
                return;
            }
            item.Name = name;
            int i = variables.FindIndex(v => v.Name == name);
            if (i >= 0)
            {
                variables[i] = item;
            }
            else
            {
                variables.Add(item);
            }
            foreach (var b in bindings)
            {
                if (!b.global && b.name == name)
                {
                    b.Set(item);
                }
            }
        }

        /// <summary>
        /// Sets the named variable's value; a SharedVariable value hands over its value (the same
        /// object for reference types), and is added as a new variable of its type when name is missing.
        /// </summary>
        internal void SetVariableValue(string name, object value)
        {
            var shared = value as SharedVariable;
            SharedVariable v = GetVariable(name);
            if (v == null)
            {
                if (shared == null)
                {
                    Debug.LogWarning("Behavior Designer: no variable named " + name + " in " + behaviorName);
                    return;
                }
                v = (SharedVariable)System.Activator.CreateInstance(shared.GetType());
                SetVariable(name, v);
            }
            v.SetValue(shared != null ? shared.GetValue() : value);
        }

        /// <summary>A copy for one tree instance: same definition, variables of their own.</summary>
        internal BehaviorSource CopyForTree()
        {
            var copy = new BehaviorSource { behaviorName = behaviorName, rootDefinition = rootDefinition };
            foreach (var v in variables)
            {
                copy.variables.Add(TreeReader.CloneVariable(v));
            }
            return copy;
        }

        /// <summary>Creates the task objects from the definition, owned by owner on go.</summary>
        internal void BuildTasks(Behavior owner, GameObject go)
        {
            tasks.Clear();
            bindings.Clear();
            rootTask = rootDefinition == null ? null : TreeReader.BuildTask(rootDefinition, this, owner, go);
        }

        internal List<Task> FindTasksWithName(string name)
        {
            return tasks.FindAll(t => t.friendlyName == name);
        }
    }
}
