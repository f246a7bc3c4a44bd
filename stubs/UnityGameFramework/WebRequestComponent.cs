// Stand-in for UnityGameFramework's WebRequestComponent (replacement for UnityGameFramework).
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// HTTP GET / POST over HttpClient (honours http_proxy). Results come back on the main thread as
    /// WebRequestSuccessEventArgs / WebRequestFailureEventArgs (through EventComponent, dispatched in the same framework update)
    /// and, at once, to the optional callbacks. The entry points are named Get/Post, not AddWebRequest,
    /// so that they never hide the game's AddWebRequest extension methods.
    /// </summary>
    public class WebRequestComponent : GameFrameworkComponent
    {
        private int m_Serial;

        /// <summary>Seconds before a request fails with "Request timeout."; 0 or less waits forever.</summary>
        public float Timeout { get; set; } = 30f;

        public int Get(string webRequestUri, object userData, Action<int, byte[]> onSuccess = null, Action<int, string> onFailure = null)
        {
            return Start(webRequestUri, null, null, userData, onSuccess, onFailure);
        }

        /// <summary>POST of the form's fields, url-encoded.</summary>
        public int Post(string webRequestUri, WWWForm wwwForm, object userData, Action<int, byte[]> onSuccess = null, Action<int, string> onFailure = null)
        {
            byte[] postData = wwwForm != null ? wwwForm.data : null;
            return Start(webRequestUri, postData ?? Array.Empty<byte>(), "application/x-www-form-urlencoded", userData, onSuccess, onFailure);
        }

        public int Post(string webRequestUri, byte[] postData, object userData, Action<int, byte[]> onSuccess = null, Action<int, string> onFailure = null)
        {
            return Start(webRequestUri, postData ?? Array.Empty<byte>(), "application/octet-stream", userData, onSuccess, onFailure);
        }

        private int Start(string webRequestUri, byte[] postData, string contentType, object userData, Action<int, byte[]> onSuccess, Action<int, string> onFailure)
        {
            int serialId = ++m_Serial;
            NetworkMainThread dispatcher = NetworkMainThread.Current;
            Task<byte[]> task = WebRequestHttp.RequestAsync(webRequestUri, postData, contentType, Timeout);
            task.ContinueWith(t => dispatcher.Post(() =>
            {
                if (t.IsCompletedSuccessfully)
                {
                    onSuccess?.Invoke(serialId, t.Result);
                    NetworkMainThread.Fire(this, WebRequestSuccessEventArgs.Create(serialId, webRequestUri, t.Result, userData));
                }
                else
                {
                    string errorMessage = t.Exception != null ? WebRequestHttp.Describe(t.Exception) : "Request cancelled.";
                    onFailure?.Invoke(serialId, errorMessage);
                    NetworkMainThread.Fire(this, WebRequestFailureEventArgs.Create(serialId, webRequestUri, errorMessage, userData));
                }
            }), TaskScheduler.Default);
            return serialId;
        }
    }
}
