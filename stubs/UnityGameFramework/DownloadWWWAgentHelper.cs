// Stand-in for UnityGameFramework's WWWDownloadAgentHelper (replacement for UnityGameFramework).
using System;
using System.Threading;
using System.Threading.Tasks;
using GameFramework.Download;

namespace UnityGameFramework.Runtime
{
    /// <summary>One download at a time (optionally a byte range); its events are raised on the main thread.</summary>
    public class WWWDownloadAgentHelper : IDisposable
    {
        private CancellationTokenSource m_Cancellation;
        private int m_Generation;
        private bool m_Disposed;

        public event EventHandler<DownloadAgentHelperUpdateEventArgs> DownloadAgentHelperUpdate;

        public event EventHandler<DownloadAgentHelperCompleteEventArgs> DownloadAgentHelperComplete;

        public event EventHandler<DownloadAgentHelperErrorEventArgs> DownloadAgentHelperError;

        public void Download(string downloadUri, object userData)
        {
            Start(downloadUri, 0L, -1L);
        }

        public void Download(string downloadUri, int fromPosition, object userData)
        {
            Start(downloadUri, fromPosition, -1L);
        }

        public void Download(string downloadUri, int fromPosition, int toPosition, object userData)
        {
            Start(downloadUri, fromPosition, toPosition);
        }

        /// <summary>Cancels the download in flight; nothing more is raised for it.</summary>
        public void Reset()
        {
            m_Generation++;
            if (m_Cancellation != null)
            {
                m_Cancellation.Cancel();
                m_Cancellation.Dispose();
                m_Cancellation = null;
            }
        }

        public void Dispose()
        {
            Reset();
            m_Disposed = true;
        }

        private void Start(string downloadUri, long fromPosition, long toPosition)
        {
            if (m_Disposed)
            {
                throw new ObjectDisposedException(nameof(WWWDownloadAgentHelper));
            }

            Reset();
            int generation = m_Generation;
            NetworkMainThread dispatcher = NetworkMainThread.Current;
            m_Cancellation = new CancellationTokenSource();
            Task<long> task = WebRequestHttp.DownloadAsync(downloadUri, fromPosition, toPosition, (buffer, count, total) =>
            {
                byte[] bytes = new byte[count];
                Buffer.BlockCopy(buffer, 0, bytes, 0, count);
                Post(dispatcher, generation, () => DownloadAgentHelperUpdate?.Invoke(this, new DownloadAgentHelperUpdateEventArgs((int)total, bytes)));
            }, m_Cancellation.Token);
            task.ContinueWith(t => Post(dispatcher, generation, () =>
            {
                if (t.IsCompletedSuccessfully)
                {
                    DownloadAgentHelperComplete?.Invoke(this, new DownloadAgentHelperCompleteEventArgs(t.Result));
                }
                else
                {
                    string errorMessage = t.Exception != null ? WebRequestHttp.Describe(t.Exception) : "Download cancelled.";
                    // The first argument is always false here, while the framework's helper sets
                    // it to true when the server answers 416 (range not satisfiable), so that the
                    // partly downloaded file is deleted.
                    DownloadAgentHelperError?.Invoke(this, new DownloadAgentHelperErrorEventArgs(false, errorMessage));
                }
            }), TaskScheduler.Default);
        }

        private void Post(NetworkMainThread dispatcher, int generation, Action action)
        {
            dispatcher.Post(() =>
            {
                if (generation == m_Generation)
                {
                    action();
                }
            });
        }
    }
}
