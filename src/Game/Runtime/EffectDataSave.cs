/*
 * Serializable effect description naming an effect asset and a group, with a shared-variable
 * wrapper for implicit use in behavior trees; the constructor leaves GroupName null.
 */
using System;
using BehaviorDesigner.Runtime;
namespace Game.Runtime
{
	[Serializable]
	public class EffectData
	{
		public string EffectAssetName;
		public string GroupName;
		public EffectData(string EffectAssetName)
		{
			this.EffectAssetName = EffectAssetName;
		}
	}
	[Serializable]
	public class SharedEffectData : SharedVariable<EffectData>
	{
		public static implicit operator SharedEffectData(EffectData value) { return new SharedEffectData { mValue = value }; }
	}
}
