// Stand-in for UnityGameFramework's resource update event args (replacement for UnityGameFramework).
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceUpdateStartEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateStartEventArgs).GetHashCode();

        public override int Id => EventId;

        public string Name { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public int CurrentLength { get; private set; }

        public int ZipLength { get; private set; }

        public int RetryCount { get; private set; }

        /// <summary>
        /// In this stub, Create is internal and takes the raw values; the same holds for the other
        /// three Create methods in this file. In UnityGameFramework, the public Create copies these
        /// values from the matching GameFramework.Resource event args.
        /// </summary>
        internal static ResourceUpdateStartEventArgs Create(string name, string downloadPath, string downloadUri, int currentLength, int zipLength, int retryCount)
        {
            ResourceUpdateStartEventArgs e = ReferencePool.Acquire<ResourceUpdateStartEventArgs>();
            e.Name = name;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.CurrentLength = currentLength;
            e.ZipLength = zipLength;
            e.RetryCount = retryCount;
            return e;
        }

        public override void Clear()
        {
            Name = null;
            DownloadPath = null;
            DownloadUri = null;
            CurrentLength = 0;
            ZipLength = 0;
            RetryCount = 0;
        }
    }

    public sealed class ResourceUpdateChangedEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateChangedEventArgs).GetHashCode();

        public override int Id => EventId;

        public string Name { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public int CurrentLength { get; private set; }

        public int ZipLength { get; private set; }

        internal static ResourceUpdateChangedEventArgs Create(string name, string downloadPath, string downloadUri, int currentLength, int zipLength)
        {
            ResourceUpdateChangedEventArgs e = ReferencePool.Acquire<ResourceUpdateChangedEventArgs>();
            e.Name = name;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.CurrentLength = currentLength;
            e.ZipLength = zipLength;
            return e;
        }

        public override void Clear()
        {
            Name = null;
            DownloadPath = null;
            DownloadUri = null;
            CurrentLength = 0;
            ZipLength = 0;
        }
    }

    public sealed class ResourceUpdateSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateSuccessEventArgs).GetHashCode();

        public override int Id => EventId;

        public string Name { get; private set; }

        public string DownloadPath { get; private set; }

        public string DownloadUri { get; private set; }

        public int Length { get; private set; }

        public int ZipLength { get; private set; }

        internal static ResourceUpdateSuccessEventArgs Create(string name, string downloadPath, string downloadUri, int length, int zipLength)
        {
            ResourceUpdateSuccessEventArgs e = ReferencePool.Acquire<ResourceUpdateSuccessEventArgs>();
            e.Name = name;
            e.DownloadPath = downloadPath;
            e.DownloadUri = downloadUri;
            e.Length = length;
            e.ZipLength = zipLength;
            return e;
        }

        public override void Clear()
        {
            Name = null;
            DownloadPath = null;
            DownloadUri = null;
            Length = 0;
            ZipLength = 0;
        }
    }

    public sealed class ResourceUpdateFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateFailureEventArgs).GetHashCode();

        public override int Id => EventId;

        public string Name { get; private set; }

        public string DownloadUri { get; private set; }

        /// <summary>How many attempts failed so far (1 after the first); the last one has RetryCount == TotalRetryCount.</summary>
        public int RetryCount { get; private set; }

        public int TotalRetryCount { get; private set; }

        public string ErrorMessage { get; private set; }

        internal static ResourceUpdateFailureEventArgs Create(string name, string downloadUri, int retryCount, int totalRetryCount, string errorMessage)
        {
            ResourceUpdateFailureEventArgs e = ReferencePool.Acquire<ResourceUpdateFailureEventArgs>();
            e.Name = name;
            e.DownloadUri = downloadUri;
            e.RetryCount = retryCount;
            e.TotalRetryCount = totalRetryCount;
            e.ErrorMessage = errorMessage;
            return e;
        }

        public override void Clear()
        {
            Name = null;
            DownloadUri = null;
            RetryCount = 0;
            TotalRetryCount = 0;
            ErrorMessage = null;
        }
    }
}
