/*
 * Wraps a Material as a shared variable; assigning a Material implicitly creates a new wrapper.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
	public class SharedMaterial : SharedVariable<UnityEngine.Material>
	{
		public static implicit operator SharedMaterial(UnityEngine.Material value) { return new SharedMaterial { mValue = value }; }
	}
}
