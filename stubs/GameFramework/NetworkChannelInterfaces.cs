// Stand-in for GameFramework's network channel interfaces and enums (replacement for GameFramework).
using System.IO;
using System.Net;

namespace GameFramework.Network
{
    public enum ServiceType
    {
        Tcp = 0,
        TcpWithSyncReceive
    }

    public enum NetworkErrorCode
    {
        Unknown = 0,
        AddressFamilyError,
        SocketError,
        ConnectError,
        SendError,
        ReceiveError,
        SerializeError,
        DeserializePacketHeaderError,
        DeserializePacketError
    }

    public interface INetworkChannel
    {
        string Name
        {
            get;
        }

        ServiceType ServiceType
        {
            get;
        }

        bool Connected
        {
            get;
        }

        /// <summary>Seconds between heartbeats; 0 or less turns the heartbeat off.</summary>
        float HeartBeatInterval
        {
            get;
            set;
        }

        /// <summary>Heartbeat periods in a row without any packet received.</summary>
        int MissHeartBeatCount
        {
            get;
        }

        void RegisterHandler(IPacketHandler handler);

        void Connect(IPAddress ipAddress, int port);

        void Connect(IPAddress ipAddress, int port, object userData);

        void Connect(string host, int port);

        void Send<T>(T packet) where T : Packet;

        void Close();
    }

    /// <summary>The game's part of a channel: framing, (de)serialisation and heartbeat.</summary>
    public interface INetworkChannelHelper
    {
        int PacketHeaderLength
        {
            get;
        }

        void Initialize(INetworkChannel networkChannel);

        void Shutdown();

        bool SendHeartBeat();

        bool Serialize<T>(T packet, Stream destination) where T : Packet;

        /// <summary>Called on the receive thread with a stream holding exactly PacketHeaderLength bytes.</summary>
        IPacketHeader DeserializePacketHeader(Stream source, out object customErrorData);

        /// <summary>Called on the receive thread with a stream holding exactly PacketLength bytes.</summary>
        Packet DeserializePacket(IPacketHeader packetHeader, Stream source, out object customErrorData);
    }
}
