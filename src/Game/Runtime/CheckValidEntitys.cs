/*
 * Behavior tree condition over a shared list of entity IDs that succeeds as soon as any listed
 * entity exists and its game object is active in the hierarchy, and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
	[TaskCategory("D3")]
	public class CheckValidEntitys : Conditional
	{
		public SharedIntList EntityIDList;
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
		}


		public override TaskStatus OnUpdate()
		{
			if (EntityIDList == null)
				return TaskStatus.Failure;

			// An empty list skips the loop and fails; IDs still loading count as absent rather
			// than keeping the task running.
			for (int i = 0; i < EntityIDList.Value.Count; i++)
			{
				if (ClientApp.Entity.HasEntity(EntityIDList.Value[i]))
				{
					Entity entity = ClientApp.Entity.GetEntity(EntityIDList.Value[i]);
					GameObject ob = entity.Handle as GameObject;
					if (ob.activeInHierarchy)
						return TaskStatus.Success;
				}
			}


			return TaskStatus.Failure;
		}
	}
}
