/*
 * Behavior tree condition that, in OnStart, takes the Entity component from the target game
 * object, or from the task's own object when none is given, and then writes that entity's ID to a
 * shared int. It fails when that object has no Entity component.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
	[TaskCategory("D3")]
	public class GetEntityID: Conditional
	{

		public SharedGameObject targetGameObject;
		public SharedInt returnID;
		private Entity entity;

		public GetEntityID()
		{
		}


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
			GameObject targetObject=GetDefaultGameObject(targetGameObject.Value);
			entity= targetObject.GetComponent<Entity>();
		}


		public override TaskStatus OnUpdate()
		{
			if(entity!=null)
            {
				returnID.Value = entity.Id;
				return TaskStatus.Success;
			}

			return TaskStatus.Failure;
			
		}
	}
}
