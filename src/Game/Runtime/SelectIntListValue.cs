/*
 * Behavior tree condition that outputs one element of a shared int list per tick and moves a
 * shared cursor. It returns the element at the current SelectIndex, then stores the next index;
 * OnBehaviorComplete resets the cursor to 0.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace Game.Runtime
{
	[TaskCategory("D3")]
	public class SelectIntListValue : Conditional
	{
		public SharedIntList ValueList;
		public SharedInt SelectIndex=0;
		public SharedBool AutoIncrementing=false;
		public SharedBool AutomaticDecline=false;
		public SharedBool IsLoop;

		public SharedInt returnValue;

		public override float GetPriority()
		{
			return base.GetPriority();
		}


		public override float GetUtility()
		{
			return base.GetUtility();
		}


		public override void OnAwake()
		{
			base.OnAwake();
		}

		public override void OnBehaviorComplete()
		{
			base.OnBehaviorComplete();
			SelectIndex.Value = 0;
		}
		public override void OnConditionalAbort()
		{
			base.OnConditionalAbort();
		}


		public override void OnEnd()
		{
			base.OnEnd();
		}


		public override void OnPause(bool paused)
		{
			base.OnPause(paused);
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
			// An empty list fails before any index is read.
			if (ValueList.Value.Count == 0)
				return TaskStatus.Failure;
			// Without looping, an index past the end fails; with looping it starts again from the
			// first element.
			if (SelectIndex.Value >= ValueList.Value.Count&&!IsLoop.Value)
				return TaskStatus.Failure;
			if (SelectIndex.Value >= ValueList.Value.Count)
				SelectIndex.Value = 0;

			// The old index is read and the advanced one stored; increment wins over decrement,
			// and with neither flag the cursor stays. Example: 3 elements, incrementing, index 2
			// returns the last element and stores 0 with looping, or 3 without, so the next tick
			// fails.
			int Index = SelectIndex.Value;
			if (AutoIncrementing.Value)
			{
				Index++;
				if (Index>=ValueList.Value.Count&&IsLoop.Value)
				{
					Index = 0;
				}
			}
			else if(AutomaticDecline.Value)
			{
				// Stepping back from 0 wraps to the last index when looping; without looping it
				// stores Count, so the next tick fails.
				Index--;
				if (Index < 0)
				{
					Index = IsLoop.Value ? ValueList.Value.Count - 1 : ValueList.Value.Count;
				}
			}

			returnValue.Value = ValueList.Value[SelectIndex.Value];
			SelectIndex.Value = Index;
			return  TaskStatus.Success;	
		}
	}
}
