// Stand-in for GameFramework's web request agent helper event args (replacement for GameFramework).
using System;

namespace GameFramework.WebRequest
{
    public sealed class WebRequestAgentHelperCompleteEventArgs : EventArgs
    {
        private readonly byte[] m_WebResponseBytes;

        public WebRequestAgentHelperCompleteEventArgs(byte[] webResponseBytes, object userData)
        {
            m_WebResponseBytes = webResponseBytes;
            UserData = userData;
        }

        public object UserData
        {
            get;
        }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }
    }

    public sealed class WebRequestAgentHelperErrorEventArgs : EventArgs
    {
        public WebRequestAgentHelperErrorEventArgs(string errorMessage, object userData)
        {
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public string ErrorMessage
        {
            get;
        }

        public object UserData
        {
            get;
        }
    }
}
