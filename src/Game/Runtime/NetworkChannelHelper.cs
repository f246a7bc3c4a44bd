/*
 * Implements the channel helper that GameFramework's network channel drives. Initialize registers
 * JsonPacketHandler and subscribes to the framework's network events, and Shutdown undoes both.
 * Outgoing data arrives already framed by NetworkChannelExtension as a BytesPacket, so serializing
 * only copies its bytes. Incoming data is read in two steps: a four-byte big-endian header gives
 * the body length, then the body is decrypted with the same CryptUtility key and decoded into a
 * JsonPacket. Both deserialize methods run off the main thread. The event handlers ignore events
 * for any channel other than the one this helper was initialized with.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Network;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;
using System.IO;
using System.Text;
using System;

namespace Game.Runtime
{
    public class NetworkChannelHelper : INetworkChannelHelper
    {
        /// <summary>
        /// Set by Initialize and cleared by Shutdown. The event handlers compare against it to skip
        /// events from other channels.
        /// </summary>
        private INetworkChannel m_NetworkChannel = null;

        /// <summary>
        /// 获取消息包头长度。
        /// </summary>
        public int PacketHeaderLength
        {
            get
            {
                // Matches the four-byte length prefix that NetworkChannelExtension.SendMessage
                // writes.
                return 4;
            }
        }

        public void Initialize(INetworkChannel networkChannel)
        {
            m_NetworkChannel = networkChannel;
            m_NetworkChannel.RegisterHandler(new JsonPacketHandler());
            ClientApp.Event.Subscribe(NetworkConnectedEventArgs.EventId, OnNetworkConnected);
            ClientApp.Event.Subscribe(NetworkClosedEventArgs.EventId, OnNetworkClosed);
            ClientApp.Event.Subscribe(NetworkMissHeartBeatEventArgs.EventId, OnNetworkMissHeartBeat);
            ClientApp.Event.Subscribe(NetworkErrorEventArgs.EventId, OnNetworkError);
            ClientApp.Event.Subscribe(NetworkCustomErrorEventArgs.EventId, OnNetworkCustomError);
        }

        public void Shutdown()
        {
            ClientApp.Event.Unsubscribe(NetworkConnectedEventArgs.EventId, OnNetworkConnected);
            ClientApp.Event.Unsubscribe(NetworkClosedEventArgs.EventId, OnNetworkClosed);
            ClientApp.Event.Unsubscribe(NetworkMissHeartBeatEventArgs.EventId, OnNetworkMissHeartBeat);
            ClientApp.Event.Unsubscribe(NetworkErrorEventArgs.EventId, OnNetworkError);
            ClientApp.Event.Unsubscribe(NetworkCustomErrorEventArgs.EventId, OnNetworkCustomError);
            m_NetworkChannel = null;
        }
        /// <summary>
        /// 直接发送心跳包
        /// </summary>
        public bool SendHeartBeat()
        {
            // The heartbeat content is left to Lua. If no SendHeartBeat global exists, nothing is
            // sent, yet true is still returned.
            LuaFunction func = ClientApp.Lua.Env.Global.GetInPath<LuaFunction>("SendHeartBeat");
            if (func != null)
            {
                func.Call();
            }
            return true;
        }
        /// <summary>
        /// 消息序列化
        /// </summary>
        public byte[] Serialize<T>(T packet) where T : Packet
        {
            // Expects a BytesPacket; the as-cast gives null for any other Packet type.
            BytesPacket bytesPacket = packet as BytesPacket;
            return bytesPacket.bytes;
        }
        /// <summary>
        /// 收到socket消息后，先会执行这个解析消息头
        /// </summary>
        public IPacketHeader DeserializePacketHeader(Stream source, out object customErrorData)
        {
            // 注意：此函数并不在主线程调用！
            customErrorData = null;

            // The stream holds only the header, so all of it is read; with PacketHeaderLength 4
            // that is exactly one Int32.
            byte[] arr = new byte[source.Length];
            source.Read(arr, 0, (int)source.Length);
            // Converts big-endian wire order to host order. For example, 00 00 01 2C is reversed
            // to 2C 01 00 00, which reads as 300 on a little-endian machine.
            if (System.BitConverter.IsLittleEndian)
                System.Array.Reverse(arr);
            int packetLength = System.BitConverter.ToInt32(arr, 0);
            // A negative length is rejected by returning no header.
            if (packetLength < 0)
            {
                return null;
            }

            // Headers come from ReferencePool, and PacketHeader.Clear resets the length before
            // reuse.
            PacketHeader packetHeader = ReferencePool.Acquire<PacketHeader>();
            packetHeader.PacketLength = packetLength;

            return packetHeader;
        }
        /// <summary>
        /// 收到消息头之后，会开始解析消息体
        /// </summary>
        public Packet DeserializePacket(IPacketHeader packetHeader, Stream source, out object customErrorData)
        {
            // 注意：此函数并不在主线程调用！
            customErrorData = null;
            // The stream holds the body whose length the header reported.
            byte[] arr = new byte[source.Length];
            source.Read(arr, 0, (int)source.Length);

            // Uses the same key that SendMessage encrypts with.
            byte[] decrypted = CryptUtility.AESDecrypt(arr, CryptUtility.NetMsgPassWord);
            string jsonData = Encoding.UTF8.GetString(decrypted);
            
            JsonPacket jsonPacket = ReferencePool.Acquire<JsonPacket>();
            jsonPacket.JsonData = jsonData;
            
            return jsonPacket;
        }

        private void OnNetworkConnected(object sender, GameEventArgs e)
        {
            NetworkConnectedEventArgs ne = (NetworkConnectedEventArgs)e;
            if (ne.NetworkChannel != m_NetworkChannel)
            {
                return;
            }

        }

        private void OnNetworkClosed(object sender, GameEventArgs e)
        {
            NetworkClosedEventArgs ne = (NetworkClosedEventArgs)e;
            if (ne.NetworkChannel != m_NetworkChannel)
            {
                return;
            }
        }

        private void OnNetworkMissHeartBeat(object sender, GameEventArgs e)
        {
            NetworkMissHeartBeatEventArgs ne = (NetworkMissHeartBeatEventArgs)e;
            if (ne.NetworkChannel != m_NetworkChannel)
            {
                return;
            }

            // Tolerates one missed heartbeat: MissCount 1 returns, and MissCount 2 closes the
            // channel.
            if (ne.MissCount < 2)
            {
                return;
            }

            ne.NetworkChannel.Close();
        }

        private void OnNetworkError(object sender, GameEventArgs e)
        {
            NetworkErrorEventArgs ne = (NetworkErrorEventArgs)e;
            if (ne.NetworkChannel != m_NetworkChannel)
            {
                return;
            }
            // Any error reported for this channel closes it.
            ne.NetworkChannel.Close();
        }

        private void OnNetworkCustomError(object sender, GameEventArgs e)
        {
            NetworkCustomErrorEventArgs ne = (NetworkCustomErrorEventArgs)e;
            if (ne.NetworkChannel != m_NetworkChannel)
            {
                return;
            }
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        public bool Serialize<T>(T packet, Stream destination) where T : Packet
        {
            BytesPacket bytesPacket = packet as BytesPacket;
            // Writes the frame that SendMessage prebuilt, header included, without change.
            destination.Write(bytesPacket.bytes, 0, bytesPacket.bytes.Length);
            return true;
        }
       
    }
}
