/*
 * A behaviour-tree action that hides one entity: either the one on its own object or the one whose
 * id is in entityID, optionally destroying that entity's Behavior component first. It succeeds at
 * once, and fails only when the entity can't be found.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Entity;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class HideEntity : Action
    {
        public SharedInt entityID = -1;
        public SharedBool HideSelf = false;
        public SharedBool DestroyTree = false;
        
        public override void OnAwake()
        {
            base.OnAwake();
        }
        
        // Set the default values
        public override void OnReset()
        {
            base.OnReset();
        }

        // The first method called when the task is enabled
        public override void OnStart()
        {
            base.OnStart();
        }
        
        void _hideEntity(UnityGameFramework.Runtime.Entity entity)
        {
            // Only a tree on the entity's own object is removed, and Object.Destroy takes effect
            // at the end of the frame, after HideEntity is called.
            if (DestroyTree.Value)
            {
                Behavior tree = entity.GetComponent<Behavior>();
                UnityEngine.Object.Destroy(tree);
                tree = null;
            }
            ClientApp.Entity.HideEntity(entity.Id);
        }
        
        public override TaskStatus OnUpdate()
        {
            if (this.HideSelf.Value)
            {
                var self = gameObject.GetComponent<UnityGameFramework.Runtime.Entity>();
                if (self == null)
                {
                    return TaskStatus.Failure;
                }
                _hideEntity(self);
            }
            else
            {
                // HasEntity is checked first so an unknown id gives Failure.
                if (!ClientApp.Entity.HasEntity(this.entityID.Value))
                {
                    return TaskStatus.Failure;
                }
                var entity = ClientApp.Entity.GetEntity(this.entityID.Value);
                _hideEntity(entity);

            }
            return TaskStatus.Success;
        }
    }
}
