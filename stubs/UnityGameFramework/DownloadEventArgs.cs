// Stand-in for UnityGameFramework's download event args (replacement for UnityGameFramework).
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class DownloadStartEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(DownloadStartEventArgs).GetHashCode();

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public object UserData { get; private set; }

        /// <summary>
        /// Create is internal here and takes each field as an argument. The framework's public
        /// Create copies these fields from the core download manager's event args.
        /// </summary>
        internal static DownloadStartEventArgs Create(int serialId, string downloadPath, string downloadUri, object userData)
        {
            DownloadStartEventArgs e = ReferencePool.Acquire<DownloadStartEventArgs>();
            e.SerialId = serialId;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            DownloadPath = null;
            DownloadUri = null;
            UserData = null;
        }
    }

    public sealed class DownloadUpdateEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(DownloadUpdateEventArgs).GetHashCode();

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public long CurrentLength { get; private set; }

        public object UserData { get; private set; }

        internal static DownloadUpdateEventArgs Create(int serialId, string downloadPath, string downloadUri, long currentLength, object userData)
        {
            DownloadUpdateEventArgs e = ReferencePool.Acquire<DownloadUpdateEventArgs>();
            e.SerialId = serialId;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.CurrentLength = currentLength;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            DownloadPath = null;
            DownloadUri = null;
            CurrentLength = 0L;
            UserData = null;
        }
    }

    public sealed class DownloadSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(DownloadSuccessEventArgs).GetHashCode();

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public long CurrentLength { get; private set; }

        public object UserData { get; private set; }

        internal static DownloadSuccessEventArgs Create(int serialId, string downloadPath, string downloadUri, long currentLength, object userData)
        {
            DownloadSuccessEventArgs e = ReferencePool.Acquire<DownloadSuccessEventArgs>();
            e.SerialId = serialId;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.CurrentLength = currentLength;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            DownloadPath = null;
            DownloadUri = null;
            CurrentLength = 0L;
            UserData = null;
        }
    }

    public sealed class DownloadFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(DownloadFailureEventArgs).GetHashCode();

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public string ErrorMessage { get; private set; }

        public object UserData { get; private set; }

        internal static DownloadFailureEventArgs Create(int serialId, string downloadPath, string downloadUri, string errorMessage, object userData)
        {
            DownloadFailureEventArgs e = ReferencePool.Acquire<DownloadFailureEventArgs>();
            e.SerialId = serialId;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.ErrorMessage = errorMessage;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            DownloadPath = null;
            DownloadUri = null;
            ErrorMessage = null;
            UserData = null;
        }
    }
}
