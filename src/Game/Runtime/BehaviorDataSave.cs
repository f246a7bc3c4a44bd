/*
 * Defines a serializable record pairing a behavior object with its name and group number, plus
 * shared-variable wrappers so a single record or a list of them can be assigned implicitly in
 * behavior trees.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
namespace Game.Runtime
{
	[Serializable]
	public class BehaviorData
	{
		/// <summary>
		/// Excluded from serialization, so only the name and group are saved; the object reference
		/// has to be set again at runtime.
		/// </summary>
		[NonSerialized]
		public object Behavior;
		public string BehaviorName = string.Empty;
		/// <summary>
		/// Becomes the tree's Behavior.Group (SelectBehavior), by which GetEntityBehaviour finds it.
		/// </summary>
		public int Group;
		/// <summary>
		/// Leaves Group at its default of 0.
		/// </summary>
		public BehaviorData(object Behavior,string BehaviorName)
		{
			this.Behavior = Behavior;
			this.BehaviorName = BehaviorName;
		}
		public BehaviorData(object Behavior, string BehaviorName,int Group)
		{
			this.Behavior = Behavior;
			this.BehaviorName = BehaviorName;
			this.Group=Group;
		}
	}
	[Serializable]
	public class SharedBehaviorData : SharedVariable<BehaviorData>
	{
		public static implicit operator SharedBehaviorData(BehaviorData value) { return new SharedBehaviorData { mValue = value }; }
	}
	[Serializable]
	public class SharedBehaviorDataList : SharedVariable<List<BehaviorData>>
	{
		public static implicit operator SharedBehaviorDataList(List<BehaviorData> value) { return new SharedBehaviorDataList { mValue = value }; }
	}
}
