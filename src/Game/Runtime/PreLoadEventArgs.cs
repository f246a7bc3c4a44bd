/*
 * Events that PreLoadComponent fires during a preload batch: one per finished asset and one when
 * the batch is done. Ids come from each type's hash, and Fill returns the instance so it chains
 * after ReferencePool.Acquire.
 */
using GameFramework.Event;

namespace Game.Runtime
{
    public class PreLoadAllCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(PreLoadAllCompleteEventArgs).GetHashCode();
        public PreLoadAllCompleteEventArgs()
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
        /// Carries no data; the event itself marks the end of the batch. It also fires at once for
        /// an empty queue.
        /// </summary>
        public PreLoadAllCompleteEventArgs Fill()
        {
            return this;
        }
    }

    public class PreLoadCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(PreLoadCompleteEventArgs).GetHashCode();
        public PreLoadCompleteEventArgs()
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

        public string AssetName
        {
            get;
            private set;
        }

        public object Asset
        {
            get;
            private set;
        }
     
        /// <summary>
        /// Progress is the number of assets finished, including this one, and MaxProgress is the
        /// batch size, e.g. 3 and 5. Asset is null when the load failed.
        /// </summary>
        public PreLoadCompleteEventArgs Fill(int progress,int maxProgress,string assetName,object asset)
        {
            Progress = progress;
            MaxProgress = maxProgress;
            AssetName = assetName;
            Asset = asset;
            return this;
        }
    }
}
