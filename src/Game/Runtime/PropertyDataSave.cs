/*
 * Serializable set of numeric character properties with a shared-variable wrapper; AD alone is a
 * shared float, starting at 0 through the implicit conversion, while the rest are plain floats.
 */
using System;
using BehaviorDesigner.Runtime;
namespace Game.Runtime
{
	[Serializable]
	public class PropertyData
	{
		public SharedFloat AD=0;
		public float AP;
		public float PDF;
		public float MDF;
		public float HP;
		public float MP;
		public float CritRate;
		public float LCritRate;
		public float TrueDamage;
		public float DodgeRate;
		public float HitRate;
		public float CDamage;
		public PropertyData()
		{
			
		}

	}
	[Serializable]
	public class SharedPropertyData : SharedVariable<PropertyData>
	{
		public static implicit operator SharedPropertyData(PropertyData value) { return new SharedPropertyData { mValue = value }; }
	}
}
