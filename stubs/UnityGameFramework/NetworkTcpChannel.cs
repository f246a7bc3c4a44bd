// Stand-in for GameFramework's TCP network channel (replacement for GameFramework/UnityGameFramework).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameFramework;
using GameFramework.Network;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A TCP channel: connects and receives on a background thread (the helper's Deserialize* run there),
    /// hands packets, events and errors to the main thread, sends synchronously on the caller's thread.
    /// </summary>
    public sealed class NetworkTcpChannel : INetworkChannel
    {
        private readonly object m_Owner;
        private readonly INetworkChannelHelper m_Helper;
        private readonly Dictionary<int, IPacketHandler> m_Handlers = new Dictionary<int, IPacketHandler>();
        private Socket m_Socket;
        private NetworkMainThread m_Dispatcher;
        private int m_Generation;
        private bool m_Connected;
        private bool m_HelperActive;
        private float m_HeartBeatElapseSeconds;
        private bool m_HeartBeatSent;
        private bool m_ReceivedSinceHeartBeat;

        internal NetworkTcpChannel(object owner, string name, ServiceType serviceType, INetworkChannelHelper networkChannelHelper)
        {
            m_Owner = owner;
            Name = name ?? string.Empty;
            ServiceType = serviceType;
            m_Helper = networkChannelHelper ?? throw new GameFrameworkException("Network channel helper is invalid.");
            HeartBeatInterval = 30f;
            m_HelperActive = true;
            m_Helper.Initialize(this);
        }

        public string Name { get; }

        public ServiceType ServiceType { get; }

        /// <summary>
        /// Connected becomes true only when the posted connect callback runs in a later framework
        /// update, and it becomes false as soon as CloseSocket runs; the real channel reports the
        /// socket's own Connected state.
        /// </summary>
        public bool Connected => m_Connected;

        public float HeartBeatInterval { get; set; }

        public int MissHeartBeatCount { get; private set; }

        public void RegisterHandler(IPacketHandler handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Packet handler is invalid.");
            }

            m_Handlers[handler.Id] = handler;
        }

        public void Connect(IPAddress ipAddress, int port)
        {
            Connect(ipAddress, port, null);
        }

        public void Connect(IPAddress ipAddress, int port, object userData)
        {
            if (ipAddress == null)
            {
                throw new GameFrameworkException("IP address is invalid.");
            }

            StartConnect(ipAddress.ToString(), ipAddress, port, userData);
        }

        /// <summary>
        /// This host-name overload exists only in the stub; the real INetworkChannel connects only
        /// to an IPAddress.
        /// </summary>
        public void Connect(string host, int port)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new GameFrameworkException("Host is invalid.");
            }

            IPAddress.TryParse(host, out IPAddress ipAddress);
            StartConnect(host, ipAddress, port, null);
        }

        public void Send<T>(T packet) where T : Packet
        {
            if (packet == null)
            {
                throw new GameFrameworkException("Packet is invalid.");
            }

            Socket socket = m_Socket;
            if (!m_Connected || socket == null)
            {
                RaiseError(NetworkErrorCode.SendError, "Network channel '" + Name + "' is not connected.");
                return;
            }

            MemoryStream stream = new MemoryStream();
            bool serialized;
            try
            {
                serialized = m_Helper.Serialize(packet, stream);
            }
            catch (Exception exception)
            {
                RaiseError(NetworkErrorCode.SerializeError, exception.Message);
                return;
            }

            if (!serialized)
            {
                RaiseError(NetworkErrorCode.SerializeError, "Serialize packet failure.");
                return;
            }

            try
            {
                byte[] buffer = stream.GetBuffer();
                int length = (int)stream.Length;
                int offset = 0;
                while (offset < length)
                {
                    offset += socket.Send(buffer, offset, length - offset, SocketFlags.None);
                }
            }
            catch (Exception exception)
            {
                RaiseError(NetworkErrorCode.SendError, exception.Message);
            }
        }

        public void Close()
        {
            // In the real channel, Close leaves the helper running, and only destroying the
            // channel shuts it down; here a closed channel's helper is shut down by the posted
            // action, and StartConnect initializes it again.
            if (!CloseSocket())
            {
                return;
            }

            // The helper's Shutdown unsubscribes its event handlers; it runs after the event being
            // dispatched now (Close is often called from one of them), unless the channel reconnected.
            int generation = m_Generation;
            NetworkMainThread.Current.Post(() =>
            {
                if (generation == m_Generation && m_Socket == null)
                {
                    ShutdownHelper();
                }
            });
        }

        /// <summary>Closes the channel for good (destroyed channel or component): helper shut down at once.</summary>
        internal void Shutdown()
        {
            CloseSocket();
            ShutdownHelper();
            m_Handlers.Clear();
        }

        private bool CloseSocket()
        {
            Socket socket = m_Socket;
            if (socket == null)
            {
                return false;
            }

            m_Socket = null;
            m_Connected = false;
            m_Generation++;
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {
            }

            socket.Close();
            NetworkMainThread.Fire(m_Owner, NetworkClosedEventArgs.Create(this));
            return true;
        }

        /// <summary>Main thread, once per frame: the heartbeat.</summary>
        internal void Update(float realElapseSeconds)
        {
            if (!m_Connected || HeartBeatInterval <= 0f)
            {
                return;
            }

            m_HeartBeatElapseSeconds += realElapseSeconds;
            if (m_HeartBeatElapseSeconds < HeartBeatInterval)
            {
                return;
            }

            m_HeartBeatElapseSeconds = 0f;
            // The miss event fires before SendHeartBeat, and that call's result is ignored; the
            // real channel raises MissHeartBeat only when SendHeartBeat returns true.
            if (m_HeartBeatSent && !m_ReceivedSinceHeartBeat)
            {
                MissHeartBeatCount++;
                NetworkMainThread.Fire(m_Owner, NetworkMissHeartBeatEventArgs.Create(this, MissHeartBeatCount));
            }

            m_ReceivedSinceHeartBeat = false;
            m_HeartBeatSent = true;
            if (m_Connected)
            {
                m_Helper.SendHeartBeat();
            }
        }

        private void ShutdownHelper()
        {
            if (m_HelperActive)
            {
                m_HelperActive = false;
                m_Helper.Shutdown();
            }
        }

        private void StartConnect(string host, IPAddress ipAddress, int port, object userData)
        {
            Close();
            if (!m_HelperActive)
            {
                m_HelperActive = true;
                m_Helper.Initialize(this);
            }

            AddressFamily addressFamily = ipAddress != null ? ipAddress.AddressFamily : AddressFamily.InterNetwork;
            Socket socket = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            m_Socket = socket;
            m_Dispatcher = NetworkMainThread.Current;
            int generation = ++m_Generation;
            MissHeartBeatCount = 0;
            m_HeartBeatElapseSeconds = 0f;
            m_HeartBeatSent = false;
            m_ReceivedSinceHeartBeat = false;
            int headerLength = m_Helper.PacketHeaderLength;
            Thread thread = new Thread(() => Run(socket, generation, host, ipAddress, port, userData, headerLength));
            thread.IsBackground = true;
            thread.Name = "NetworkChannel " + Name;
            thread.Start();
        }

        private void Run(Socket socket, int generation, string host, IPAddress ipAddress, int port, object userData, int headerLength)
        {
            try
            {
                if (ipAddress != null)
                {
                    socket.Connect(ipAddress, port);
                }
                else
                {
                    socket.Connect(host, port);
                }
            }
            catch (Exception exception)
            {
                PostError(generation, NetworkErrorCode.ConnectError, exception.Message);
                return;
            }

            Post(generation, () =>
            {
                m_Connected = true;
                NetworkMainThread.Fire(m_Owner, NetworkConnectedEventArgs.Create(this, userData));
            });

            byte[] header = new byte[headerLength];
            while (true)
            {
                Packet packet;
                try
                {
                    if (!ReadExactly(socket, header))
                    {
                        Post(generation, Close);
                        return;
                    }

                    IPacketHeader packetHeader;
                    object customErrorData;
                    try
                    {
                        packetHeader = m_Helper.DeserializePacketHeader(new MemoryStream(header, false), out customErrorData);
                    }
                    catch (Exception exception)
                    {
                        PostError(generation, NetworkErrorCode.DeserializePacketHeaderError, exception.Message);
                        return;
                    }

                    PostCustomError(generation, customErrorData);
                    if (packetHeader == null || packetHeader.PacketLength < 0)
                    {
                        PostError(generation, NetworkErrorCode.DeserializePacketHeaderError, "Packet header is invalid.");
                        return;
                    }

                    byte[] body = new byte[packetHeader.PacketLength];
                    if (!ReadExactly(socket, body))
                    {
                        Post(generation, Close);
                        return;
                    }

                    try
                    {
                        packet = m_Helper.DeserializePacket(packetHeader, new MemoryStream(body, false), out customErrorData);
                    }
                    catch (Exception exception)
                    {
                        PostError(generation, NetworkErrorCode.DeserializePacketError, exception.Message);
                        return;
                    }

                    if (packetHeader is IReference reference)
                    {
                        ReferencePool.Release(reference);
                    }

                    PostCustomError(generation, customErrorData);
                }
                catch (Exception exception)
                {
                    PostError(generation, NetworkErrorCode.ReceiveError, exception.Message);
                    return;
                }

                if (packet != null)
                {
                    Post(generation, () => Dispatch(packet));
                }
            }
        }

        private static bool ReadExactly(Socket socket, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = socket.Receive(buffer, offset, buffer.Length - offset, SocketFlags.None);
                if (read <= 0)
                {
                    return false;
                }

                offset += read;
            }

            return true;
        }

        private void Dispatch(Packet packet)
        {
            // Only the miss count is reset when a packet arrives, and the elapsed heartbeat time
            // keeps running; the real channel can also reset that time when a packet is received.
            m_ReceivedSinceHeartBeat = true;
            MissHeartBeatCount = 0;
            try
            {
                if (m_Handlers.TryGetValue(packet.Id, out IPacketHandler handler))
                {
                    handler.Handle(this, packet);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Network channel '" + Name + "' has no handler for packet id " + packet.Id + ".");
                }
            }
            finally
            {
                ReferencePool.Release(packet);
            }
        }

        private void Post(int generation, Action action)
        {
            NetworkMainThread dispatcher = m_Dispatcher;
            dispatcher?.Post(() =>
            {
                if (generation == m_Generation)
                {
                    action();
                }
            });
        }

        private void PostError(int generation, NetworkErrorCode errorCode, string errorMessage)
        {
            Post(generation, () => RaiseError(errorCode, errorMessage));
        }

        private void PostCustomError(int generation, object customErrorData)
        {
            if (customErrorData != null)
            {
                Post(generation, () => NetworkMainThread.Fire(m_Owner, NetworkCustomErrorEventArgs.Create(this, customErrorData)));
            }
        }

        private void RaiseError(NetworkErrorCode errorCode, string errorMessage)
        {
            NetworkMainThread.Fire(m_Owner, NetworkErrorEventArgs.Create(this, errorCode, errorMessage));
        }
    }
}
