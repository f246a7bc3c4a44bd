// Stand-in for UnityGameFramework's WWWWebRequestAgentHelper (replacement for UnityGameFramework).
using System;
using System.Threading.Tasks;
using GameFramework.WebRequest;

namespace UnityGameFramework.Runtime
{
    /// <summary>One request at a time; its Complete/Error event is raised on the main thread.</summary>
    public class WWWWebRequestAgentHelper : IDisposable
    {
        private int m_Generation;
        private bool m_Disposed;

        public event EventHandler<WebRequestAgentHelperCompleteEventArgs> WebRequestAgentHelperComplete;

        public event EventHandler<WebRequestAgentHelperErrorEventArgs> WebRequestAgentHelperError;

        public void Request(string webRequestUri, object userData)
        {
            Start(webRequestUri, null, userData);
        }

        public void Request(string webRequestUri, byte[] postData, object userData)
        {
            Start(webRequestUri, postData ?? Array.Empty<byte>(), userData);
        }

        /// <summary>Forgets the request in flight: its result is dropped.</summary>
        public void Reset()
        {
            // The HTTP transfer is not stopped and runs to its end, whereas the framework's helper
            // disposes its WWW on Reset.
            m_Generation++;
        }

        public void Dispose()
        {
            Reset();
            m_Disposed = true;
        }

        private void Start(string webRequestUri, byte[] postData, object userData)
        {
            if (m_Disposed)
            {
                throw new ObjectDisposedException(nameof(WWWWebRequestAgentHelper));
            }

            int generation = ++m_Generation;
            NetworkMainThread dispatcher = NetworkMainThread.Current;
            WebRequestHttp.RequestAsync(webRequestUri, postData, "application/x-www-form-urlencoded", 0f).ContinueWith(t => dispatcher.Post(() =>
            {
                if (generation != m_Generation)
                {
                    return;
                }

                if (t.IsCompletedSuccessfully)
                {
                    WebRequestAgentHelperComplete?.Invoke(this, new WebRequestAgentHelperCompleteEventArgs(t.Result, userData));
                }
                else
                {
                    string errorMessage = t.Exception != null ? WebRequestHttp.Describe(t.Exception) : "Request cancelled.";
                    WebRequestAgentHelperError?.Invoke(this, new WebRequestAgentHelperErrorEventArgs(errorMessage, userData));
                }
            }), TaskScheduler.Default);
        }
    }
}
