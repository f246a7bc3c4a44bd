/*
 * Wraps integer and string lists as Behavior Designer shared variables, so a plain list can be
 * assigned directly wherever the shared variable is expected.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
namespace BehaviorDesigner.Runtime
{
	[Serializable]
	public class SharedIntList : SharedVariable<List<int>>
	{
		public static implicit operator SharedIntList(List<int> value) { return new SharedIntList { mValue=value}; }
	}

	[Serializable]
	public class SharedStringList : SharedVariable<List<string>>
	{
		public static implicit operator SharedStringList(List<string> value) { return new SharedStringList { mValue = value }; }
	}
}
