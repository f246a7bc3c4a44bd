/*
 * Two event argument types for behavior loading: one signals that all loading is complete, the
 * other reports progress against a maximum. Each event ID is the hash code of its own type, so it
 * stays fixed within a run and is shared by every instance of that type.
 */
using System;
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
namespace Game.Runtime
{
	public class LoadBehaviorAllCompleteEventArgs : GameEventArgs
	{
		public LoadBehaviorAllCompleteEventArgs()
		{
		}
		public static readonly int EventId = typeof(LoadBehaviorAllCompleteEventArgs).GetHashCode();

		public override int Id
		{
			get
			{
				return EventId;
			}
		}
		public override void Clear()
		{ }
		public int Progress { get; private set; }
		public LoadBehaviorAllCompleteEventArgs Fill()
		{
			return this;
		}
	}

	/// <summary>
	/// 加载行为完成事件。
	/// </summary>

	public class LoadBehaviorCompleteEventArgs : GameEventArgs
	{

		public LoadBehaviorCompleteEventArgs()
		{
			
		}
		/// <summary>
		/// 加载行为完成事件编号。
		/// </summary>
		public static readonly int EventId = typeof(LoadBehaviorCompleteEventArgs).GetHashCode();

		public override int Id
		{
			get
			{
				return EventId;
			}
		}
		
		public override void Clear()
		{}
		public int Progress { get; private set; }
		public int MaxProgress { get; private set; }

		/// <summary>
		/// Returns the same instance so a caller can fill and raise it in one expression.
		/// </summary>
		public LoadBehaviorCompleteEventArgs Fill(int progress,int maxProgress)
		{
			Progress = progress;
			MaxProgress = maxProgress;
			return this;
		}
	}
}
