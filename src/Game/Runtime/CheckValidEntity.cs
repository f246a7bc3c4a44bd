/*
 * Behavior tree condition that checks whether a shared entity ID refers to a live entity in the
 * entity manager. It fails on a null shared ID, keeps running while the entity is still loading,
 * and succeeds once the entity exists; with CheckActiveInHierarchy set, it also fails when that
 * entity's game object is inactive in the hierarchy.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class CheckValidEntity: Conditional
	{
		public SharedInt EntityID;
        public Entity entity;
		public SharedBool CheckActiveInHierarchy = false;


		public override void OnAwake()
		{
			base.OnAwake();
		}


		public override void OnEnd()
		{
			base.OnEnd();
		}


		public override void OnReset()
		{
			base.OnReset();
		}


		public override void OnStart()
		{
			base.OnStart();
			entity = GetComponent<Entity>();
		}


		public override TaskStatus OnUpdate()
		{
			if (EntityID == null)
				return TaskStatus.Failure;
			// Loading is checked before existence, so an entity still being loaded yields Running
			// rather than Failure.
			if (ClientApp.Entity.IsLoadingEntity(EntityID.Value))
				return TaskStatus.Running;

			if(ClientApp.Entity.HasEntity(EntityID.Value))
            {
				if(CheckActiveInHierarchy.Value)
                {
					Entity entity = ClientApp.Entity.GetEntity(EntityID.Value);
					if(entity!=null)
                    {
						GameObject ob=entity.Handle as GameObject;
						if(!ob.activeInHierarchy)
							return TaskStatus.Failure;
					}					
                }

				return TaskStatus.Success;
			}


			return TaskStatus.Failure;
		}
	}
}
