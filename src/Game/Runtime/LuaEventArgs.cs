/*
 * Event argument types that the framework event system uses to report Lua startup and script
 * loading. Each type takes its EventId from the hash of its own Type, so subscribers match on that
 * static value. Each Fill returns the instance, so it can be chained after ReferencePool.Acquire
 * and passed straight to Fire. Clear resets nothing, so a reused instance keeps its old values
 * until Fill overwrites them.
 */
using GameFramework.Event;


namespace Game.Runtime
{
    public class LuaInitCompleteEventArgs : GameEventArgs
    {
        /// <summary>
        /// Computed once per type. The value stays stable for the run, which is all that
        /// subscription by id needs.
        /// </summary>
        public static readonly int EventId = typeof(LuaInitCompleteEventArgs).GetHashCode();
        public LuaInitCompleteEventArgs()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {

        }
    }

    public class LuaInitProgressEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LuaInitProgressEventArgs).GetHashCode();
        public LuaInitProgressEventArgs()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {

        }

        public int Progress
        {
            get;
            private set;
        }

        /// <summary>
        /// Stores the value to report before the event is fired, e.g. Fill(40).
        /// </summary>
        public LuaInitProgressEventArgs Fill(int progress)
        {
            Progress = progress;
            return this;
        }
    }

    public class LuaLoadScriptsAllCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LuaLoadScriptsAllCompleteEventArgs).GetHashCode();
        public LuaLoadScriptsAllCompleteEventArgs()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {

        }

        public int Progress
        {
            get;
            private set;
        }

        public LuaLoadScriptsAllCompleteEventArgs Fill()
        {
            return this;
        }
    }

    public class LuaLoadScriptsCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LuaLoadScriptsCompleteEventArgs).GetHashCode();
        public LuaLoadScriptsCompleteEventArgs()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {

        }

        public int Progress
        {
            get;
            private set;
        }

        public int MaxProgress
        {
            get;
            private set;
        }

        /// <summary>
        /// Both values are passed through unchanged; e.g. Fill(3, 10) lets a listener show 3 of 10.
        /// </summary>
        public LuaLoadScriptsCompleteEventArgs Fill(int progress, int maxProgress)
        {
            Progress = progress;
            MaxProgress = maxProgress;
            return this;
        }
    }
}
