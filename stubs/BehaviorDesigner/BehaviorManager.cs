// Stand-in for Behavior Designer's BehaviorManager, which ticks all enabled trees each frame (replacement for Behavior Designer).
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Hidden object created on demand; its Update ticks every listed tree once per frame. A tree is
    /// listed from EnableBehavior until it completes by itself, is destroyed, or is deactivated while stopped.
    /// </summary>
    public class BehaviorManager : MonoBehaviour
    {
        /// <summary>An entry of the tree list.</summary>
        public class BehaviorTree
        {
            public Behavior behavior;
        }

        static BehaviorManager s_Instance;

        readonly List<BehaviorTree> behaviorTrees = new List<BehaviorTree>();

        public static BehaviorManager instance
        {
            get
            {
                if (s_Instance == null)
                {
                    var go = new GameObject("Behavior Manager");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<BehaviorManager>();
                }
                return s_Instance;
            }
        }

        public List<BehaviorTree> BehaviorTrees
        {
            get { return behaviorTrees; }
        }

        internal static void Register(Behavior behavior)
        {
            var list = instance.behaviorTrees;
            if (list.FindIndex(e => e.behavior == behavior) < 0)
            {
                list.Add(new BehaviorTree { behavior = behavior });
            }
        }

        internal static void Unregister(Behavior behavior)
        {
            if (s_Instance != null)
            {
                s_Instance.behaviorTrees.RemoveAll(e => ReferenceEquals(e.behavior, behavior));
            }
        }

        void Update()
        {
            foreach (var entry in behaviorTrees.ToArray())
            {
                Behavior b = entry.behavior;
                if (b != null && b.enabled && b.gameObject.activeInHierarchy && b.IsRunning)
                {
                    b.Tick();
                }
            }
        }
    }
}
