/*
 * Wraps a Transform as a shared variable; a Transform converts implicitly into a new wrapper.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
	public class SharedTransform : SharedVariable<UnityEngine.Transform>
	{
		public static implicit operator SharedTransform(UnityEngine.Transform value) { return new SharedTransform { mValue = value }; }
	}
}
