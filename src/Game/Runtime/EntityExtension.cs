/*
 * Extension helpers on the framework's EntityComponent for showing, finding, hiding and pausing
 * entities, plus an estimate of how long a particle effect lasts. IDs generated by ShowEntity and
 * ShowEmptyEntity come from one shared static counter, so each such entity gets a distinct
 * negative ID. GetEntityBehaviour picks a behavior tree by its group number, and HideGroupEntitys
 * goes through SafeHideEntity so IDs no longer shown are skipped.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Entity;
using BehaviorDesigner.Runtime;

namespace Game.Runtime
{
	public class EntityLuaData
	{
		public string fn = string.Empty;
		public object userData;

		public EntityLuaData(string fn)
		{
			this.fn = fn;
		}


		public EntityLuaData(string fn, object userData)
		{
			this.fn = fn;
			this.userData = userData;
		}
	}
	public static class EntityExtension
	{
		/// <summary>
		/// Decremented before each use, so generated IDs run -3, -4, -5 and so on across both
		/// generating methods.
		/// </summary>
		private static int ID = -2;

		public static int ShowEntity(this EntityComponent entity, string assetName, string group, EntityLuaData entityLuaData)
		{
			int id = --ID;
			entity.ShowEntity<EntityLogic>(id, assetName, group, entityLuaData);
			return id;
		}
		public static int ShowEntity(this EntityComponent entity,long id, string assetName, string group, EntityLuaData entityLuaData)
		{
			// The long ID is cast to int without a range check, so large values wrap; for example
			// 4294967297 becomes 1.
			entity.ShowEntity<EntityLogic>((int)id, assetName, group, entityLuaData);
			return (int)id;
		}

		public static int ShowEmptyEntity(this EntityComponent entity, string assetName, string group, object userData = null)
		{
			int id = --ID;
			entity.ShowEntity<DefaultEntityLogic>(id, assetName, group, userData);
			return id;
		}
		public static IEntity[] GetGroupEntitys(this EntityComponent entity, string group)
		{
			IEntityGroup entitygroup = entity.GetEntityGroup(group);
			return entitygroup.GetAllEntities();
		}

		public static Behavior GetEntityBehaviour(this EntityComponent entity,int entityId,int group)
        {
			IEntity ent= entity.GetEntity(entityId);
			if (ent == null)
				return null;
			GameObject ob = ent.Handle as GameObject;
			// Returns the first Behavior in component order whose Group matches; null comes back
			// when the entity is unknown or nothing matches.
			Behavior[] behavior = ob.GetComponents<Behavior>();
			for(int i=0;i< behavior.Length;i++)
            {
				if(behavior[i].Group==group)
                {
					return behavior[i];
                }
            }
			return null;
		}


		public static void HideGroupEntitys(this EntityComponent entity, string group)
		{
			IEntity[] entitys = GetGroupEntitys(entity, group);

			for (int i = 0; i < entitys.Length; i++)
			{
				SafeHideEntity(entity, entitys[i].Id);
			}
		}

		public static bool ComparisonID(int id,int toid)
		{
			return id == toid;
		}

		public static int GetID(int id)
        {
			return id;
        }
		public static void SafeHideEntity(this EntityComponent entity, int id)
		{
			// HideEntity is called only for IDs that are shown or still loading, so already hidden
			// or unknown IDs are skipped; the check uses ClientApp.Entity rather than the extended
			// component.
			if (ClientApp.Entity.HasEntity(id) || ClientApp.Entity.IsLoadingEntity(id))
			{
				ClientApp.Entity.HideEntity(id);
			}
		}


		public static void PauseGroupEntitys(this EntityComponent entity, string group, bool IsPause)
		{

			IEntity[] entitys = GetGroupEntitys(entity, group);

			for (int i = 0; i < entitys.Length; i++)
			{
				UnityGameFramework.Runtime.Entity mEntity = entitys[i] as UnityGameFramework.Runtime.Entity;
				if (mEntity != null)
				{
					// Entities whose logic is not of the EntityLogic type referenced here are
					// skipped.
					EntityLogic entityLogic = mEntity.Logic as EntityLogic;
					if (entityLogic != null)
					{
						entityLogic.PauseBehavior(IsPause);
					}
				}

			}
		}

		/// <summary>
		/// Estimates in milliseconds how long an effect plays, as the longest time among its
		/// emitting particle systems, or -1 as soon as an emitting system loops; inactive children
		/// are not searched.
		/// </summary>
		public static int GetEffectTimes(this UnityGameFramework.Runtime.Entity entity)
		{
			ParticleSystem[] particleSystems = entity.transform.GetComponentsInChildren<ParticleSystem>();
			float time = 0;
			foreach (var particle in particleSystems)
			{
				if (particle.emission.enabled)
				{
					if (particle.main.loop)
					{
						//动态特效
						return -1;
					}
					float t = 0;

					// With no rate-over-time emission a system lasts its start delay plus one
					// lifetime; otherwise the longer of duration and lifetime is added. For
					// example delay 0.5, duration 2, lifetime 1.5 gives 2.5 s.
					if (particle.emission.rateOverTimeMultiplier <=0)
						t = particle.main.startDelayMultiplier + particle.main.startLifetimeMultiplier;
					else
						t = particle.main.startDelayMultiplier + Mathf.Max(particle.main.duration, particle.main.startLifetimeMultiplier);

					if (t > time)
					{
						time = t;
					}
				}
			}
			// Seconds become whole milliseconds by truncation, so 2.5 gives 2500 and 1.2345 gives
			// 1234; with no emitting systems the result is 0.
			return (int)(time * 1000);
		}


	}
}
