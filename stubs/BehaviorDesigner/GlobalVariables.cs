// Stand-in for Behavior Designer's GlobalVariables, variables shared by all trees (replacement for Behavior Designer).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Variables every tree can bind with {"global":"Name"}. A global named by a tree or set by
    /// SetVariableValue is created on first use with a Shared* type fitting the field or value.
    /// </summary>
    public class GlobalVariables : ScriptableObject, IJsonAsset
    {
        static GlobalVariables s_Instance;

        readonly List<SharedVariable> variables = new List<SharedVariable>();

        public static GlobalVariables Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = CreateInstance<GlobalVariables>();
                }
                return s_Instance;
            }
        }

        /// <summary>Reads {"variables":[...]} in the tree file's variable form.</summary>
        public void FromJson(string json)
        {
            variables.Clear();
            variables.AddRange(TreeReader.ReadSource(json, name).variables);
            s_Instance = this;
        }

        public SharedVariable GetVariable(string name)
        {
            return variables.Find(v => v.Name == name);
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable v = GetVariable(name);
            if (v == null)
            {
                var shared = value as SharedVariable;
                v = TreeReader.CreateVariableFor(shared != null ? shared.ValueType : value?.GetType());
                if (v == null)
                {
                    Debug.LogWarning("Behavior Designer: no global variable type fits " + name);
                    return;
                }
                v.Name = name;
                variables.Add(v);
            }
            var sv = value as SharedVariable;
            v.SetValue(sv != null ? sv.GetValue() : value);
        }

        internal SharedVariable GetOrCreate(string name, System.Type sharedType)
        {
            SharedVariable v = GetVariable(name);
            if (v == null && sharedType != null && !sharedType.IsAbstract)
            {
                v = TreeReader.CreateDefault(sharedType);
                v.Name = name;
                variables.Add(v);
            }
            return v;
        }
    }
}
