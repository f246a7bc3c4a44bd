/*
 * Behavior tree condition that succeeds only when the shared entity ID equals the ID of the Entity
 * component on the task's own game object. It fails when that component is missing or the shared
 * ID is -1.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class CheckValidRound: Conditional
	{
		public SharedInt EntityID;
		private Entity entity;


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
			entity = gameObject.GetComponent<Entity>();
		}
		public override void OnBehaviorComplete()
		{
			base.OnBehaviorComplete();
		}

		public override TaskStatus OnUpdate()
		{
			if (entity == null || EntityID.Value == -1)
				return TaskStatus.Failure;
			if (EntityID.Value == entity.Id)
				return TaskStatus.Success;

			return TaskStatus.Failure;
		}
	}
}
