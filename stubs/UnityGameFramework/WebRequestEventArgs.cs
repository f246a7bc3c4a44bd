// Stand-in for UnityGameFramework's web request event args (replacement for UnityGameFramework).
using GameFramework;
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();

        private byte[] m_WebResponseBytes;

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string WebRequestUri { get; private set; }

        public object UserData { get; private set; }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }

        /// <summary>
        /// Takes the fields as given; the framework's Create takes its core event args and unwraps
        /// the user data from their WWWFormInfo.
        /// </summary>
        internal static WebRequestSuccessEventArgs Create(int serialId, string webRequestUri, byte[] webResponseBytes, object userData)
        {
            WebRequestSuccessEventArgs e = ReferencePool.Acquire<WebRequestSuccessEventArgs>();
            e.SerialId = serialId;
            e.WebRequestUri = webRequestUri;
            e.m_WebResponseBytes = webResponseBytes;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            m_WebResponseBytes = null;
            UserData = null;
        }
    }

    public sealed class WebRequestFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();

        public override int Id => EventId;

        public int SerialId { get; private set; }

        public string WebRequestUri { get; private set; }

        public string ErrorMessage { get; private set; }

        public object UserData { get; private set; }

        internal static WebRequestFailureEventArgs Create(int serialId, string webRequestUri, string errorMessage, object userData)
        {
            WebRequestFailureEventArgs e = ReferencePool.Acquire<WebRequestFailureEventArgs>();
            e.SerialId = serialId;
            e.WebRequestUri = webRequestUri;
            e.ErrorMessage = errorMessage;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            ErrorMessage = null;
            UserData = null;
        }
    }
}
