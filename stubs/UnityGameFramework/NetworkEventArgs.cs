// Stand-in for UnityGameFramework's network event args (replacement for UnityGameFramework).
using GameFramework;
using GameFramework.Event;
using GameFramework.Network;

namespace UnityGameFramework.Runtime
{
    public sealed class NetworkConnectedEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(NetworkConnectedEventArgs).GetHashCode();

        public override int Id => EventId;

        public INetworkChannel NetworkChannel { get; private set; }

        public object UserData { get; private set; }

        /// <summary>
        /// Create is internal here and takes the channel and data directly; the real Create is
        /// public and copies from the framework's own network event args.
        /// </summary>
        internal static NetworkConnectedEventArgs Create(INetworkChannel networkChannel, object userData)
        {
            NetworkConnectedEventArgs e = ReferencePool.Acquire<NetworkConnectedEventArgs>();
            e.NetworkChannel = networkChannel;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            NetworkChannel = null;
            UserData = null;
        }
    }

    public sealed class NetworkClosedEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(NetworkClosedEventArgs).GetHashCode();

        public override int Id => EventId;

        public INetworkChannel NetworkChannel { get; private set; }

        internal static NetworkClosedEventArgs Create(INetworkChannel networkChannel)
        {
            NetworkClosedEventArgs e = ReferencePool.Acquire<NetworkClosedEventArgs>();
            e.NetworkChannel = networkChannel;
            return e;
        }

        public override void Clear()
        {
            NetworkChannel = null;
        }
    }

    public sealed class NetworkMissHeartBeatEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(NetworkMissHeartBeatEventArgs).GetHashCode();

        public override int Id => EventId;

        public INetworkChannel NetworkChannel { get; private set; }

        public int MissCount { get; private set; }

        internal static NetworkMissHeartBeatEventArgs Create(INetworkChannel networkChannel, int missCount)
        {
            NetworkMissHeartBeatEventArgs e = ReferencePool.Acquire<NetworkMissHeartBeatEventArgs>();
            e.NetworkChannel = networkChannel;
            e.MissCount = missCount;
            return e;
        }

        public override void Clear()
        {
            NetworkChannel = null;
            MissCount = 0;
        }
    }

    public sealed class NetworkErrorEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(NetworkErrorEventArgs).GetHashCode();

        public override int Id => EventId;

        public INetworkChannel NetworkChannel { get; private set; }

        public NetworkErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// The real error args also carry a SocketErrorCode; this stub has only the framework error
        /// code and the message.
        /// </summary>
        public string ErrorMessage { get; private set; }

        internal static NetworkErrorEventArgs Create(INetworkChannel networkChannel, NetworkErrorCode errorCode, string errorMessage)
        {
            NetworkErrorEventArgs e = ReferencePool.Acquire<NetworkErrorEventArgs>();
            e.NetworkChannel = networkChannel;
            e.ErrorCode = errorCode;
            e.ErrorMessage = errorMessage;
            return e;
        }

        public override void Clear()
        {
            NetworkChannel = null;
            ErrorCode = NetworkErrorCode.Unknown;
            ErrorMessage = null;
        }
    }

    public sealed class NetworkCustomErrorEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(NetworkCustomErrorEventArgs).GetHashCode();

        public override int Id => EventId;

        public INetworkChannel NetworkChannel { get; private set; }

        public object CustomErrorData { get; private set; }

        internal static NetworkCustomErrorEventArgs Create(INetworkChannel networkChannel, object customErrorData)
        {
            NetworkCustomErrorEventArgs e = ReferencePool.Acquire<NetworkCustomErrorEventArgs>();
            e.NetworkChannel = networkChannel;
            e.CustomErrorData = customErrorData;
            return e;
        }

        public override void Clear()
        {
            NetworkChannel = null;
            CustomErrorData = null;
        }
    }
}
