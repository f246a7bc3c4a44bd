/*
 * Serializable description of an entity to show, holding asset name, group, fn, id and arbitrary
 * user data, plus shared-variable wrappers for one record and for a list.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

namespace Game.Runtime
{
	[Serializable]
	public class EntityData
	{
		public string AssetName;
		public string fn;
		public int id;
		/// <summary>
		/// User data is excluded from serialization and must be supplied again at runtime; the
		/// parameterless constructor leaves every field at its default.
		/// </summary>
		[NonSerialized]
		public object UserData = null;
		public EntityData()
		{
		}
		public string GroupName;
		public EntityData(string AssetName, string GroupName, string fn,object userData=null) 
		{
			this.AssetName = AssetName;
			this.GroupName = GroupName;
			this.fn = fn;
			this.UserData = userData;

		}
		
	}
	[Serializable]
	public class SharedEntityData : SharedVariable<EntityData> 
	{
		public static implicit operator SharedEntityData(EntityData value) { return new SharedEntityData { mValue = value }; }
	}


	[Serializable]
	public class SharedEntityDataList : SharedVariable<List<EntityData>>
	{
		public static implicit operator SharedEntityDataList(List<EntityData> value) { return new SharedEntityDataList { mValue = value }; }
	}
}
