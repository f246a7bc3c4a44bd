// Stand-in for GameFramework's download agent helper event args (replacement for GameFramework).
using System;

namespace GameFramework.Download
{
    /// <summary>A chunk arrived: its bytes and the total length received so far.</summary>
    public sealed class DownloadAgentHelperUpdateEventArgs : EventArgs
    {
        private readonly byte[] m_Bytes;

        /// <summary>
        /// Built with new here; GameFramework's helper event args come from the ReferencePool
        /// through a static Create.
        /// </summary>
        public DownloadAgentHelperUpdateEventArgs(int downloadedLength, byte[] bytes)
        {
            DownloadedLength = downloadedLength;
            m_Bytes = bytes;
        }

        public int DownloadedLength
        {
            get;
        }

        public byte[] GetBytes()
        {
            return m_Bytes;
        }
    }

    public sealed class DownloadAgentHelperCompleteEventArgs : EventArgs
    {
        public DownloadAgentHelperCompleteEventArgs(long length)
        {
            Length = length;
        }

        public long Length
        {
            get;
        }
    }

    public sealed class DownloadAgentHelperErrorEventArgs : EventArgs
    {
        public DownloadAgentHelperErrorEventArgs(bool deleteDownloading, string errorMessage)
        {
            DeleteDownloading = deleteDownloading;
            ErrorMessage = errorMessage;
        }

        public bool DeleteDownloading
        {
            get;
        }

        public string ErrorMessage
        {
            get;
        }
    }
}
