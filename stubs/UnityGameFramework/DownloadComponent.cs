// Stand-in for UnityGameFramework's DownloadComponent (replacement for UnityGameFramework).
using System.Threading;
using System.Threading.Tasks;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Downloads files over the web requests' HttpClient (honours http_proxy); Start/Update/Success/Failure
    /// events through EventComponent, raised from the main thread.
    /// </summary>
    public class DownloadComponent : GameFrameworkComponent
    {
        private int m_Serial;

        public int AddDownload(string downloadPath, string downloadUri, object userData)
        {
            // Each call starts its download at once, with no queue, priority, agent limit or
            // timeout. The framework's component instead queues tasks for a limited number of
            // download agents.
            int serialId = ++m_Serial;
            NetworkMainThread dispatcher = NetworkMainThread.Current;
            NetworkMainThread.Fire(this, DownloadStartEventArgs.Create(serialId, downloadPath, downloadUri, userData));
            long reported = 0L;
            long current = 0L;
            Task<long> task = WebRequestHttp.DownloadFileAsync(downloadUri, downloadPath, length =>
            {
                Interlocked.Exchange(ref current, length);
                dispatcher.Post(() =>
                {
                    long now = Interlocked.Read(ref current);
                    if (now > reported)
                    {
                        reported = now;
                        NetworkMainThread.Fire(this, DownloadUpdateEventArgs.Create(serialId, downloadPath, downloadUri, now, userData));
                    }
                });
            }, CancellationToken.None);
            task.ContinueWith(t => dispatcher.Post(() =>
            {
                if (t.IsCompletedSuccessfully)
                {
                    NetworkMainThread.Fire(this, DownloadSuccessEventArgs.Create(serialId, downloadPath, downloadUri, t.Result, userData));
                }
                else
                {
                    string errorMessage = t.Exception != null ? WebRequestHttp.Describe(t.Exception) : "Download cancelled.";
                    NetworkMainThread.Fire(this, DownloadFailureEventArgs.Create(serialId, downloadPath, downloadUri, errorMessage, userData));
                }
            }), TaskScheduler.Default);
            return serialId;
        }
    }
}
