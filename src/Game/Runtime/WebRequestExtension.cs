using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public delegate void WebRequestExtensionStart(int serialId);

    public delegate void WebRequestExtensionSuccess(int serialId, byte[] bytes);

    public delegate void WebRequestExtensionFailure(int serialId, string errorMessage);

    /// <summary>
    /// The callbacks of one web request; exactly one of them runs.
    /// </summary>
    public class WebRequestEvent
    {
        public WebRequestExtensionSuccess OnSuccess;
        public WebRequestExtensionFailure OnFailure;
    }

    public static class WebRequestExtension
    {
        /// <summary>
        /// e is also passed as user data and must not be null, since the callbacks read it; returns
        /// the serial id from Get.
        /// </summary>
        public static int AddWebRequest(this WebRequestComponent webRequest, string webRequestUri, WebRequestEvent e)
        {
            // Both lambdas read e when the reply arrives, so handlers assigned after this call are
            // still used.
            return webRequest.Get(webRequestUri, e, (serialId, bytes) => Success(e, serialId, bytes), (serialId, message) => Failure(e, serialId, message));
        }

        public static int AddWebRequest(this WebRequestComponent webRequest, string webRequestUri, WWWForm wwwForm, WebRequestEvent e)
        {
            return webRequest.Post(webRequestUri, wwwForm, e, (serialId, bytes) => Success(e, serialId, bytes), (serialId, message) => Failure(e, serialId, message));
        }

        private static void Success(WebRequestEvent e, int serialId, byte[] bytes)
        {
            // Either handler may be left unset; the result is then dropped.
            if (e.OnSuccess != null)
            {
                e.OnSuccess(serialId, bytes);
            }
        }

        private static void Failure(WebRequestEvent e, int serialId, string message)
        {
            if (e.OnFailure != null)
            {
                e.OnFailure(serialId, message);
            }
        }
    }
}
