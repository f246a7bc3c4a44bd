/*
 * Frames an outgoing JSON string for the wire. The UTF-8 bytes are encrypted with CryptUtility and
 * prefixed with a four-byte big-endian length, and the frame is sent as a BytesPacket only while
 * the channel is connected.
 */
using GameFramework.Network;
using System.Text;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public static class NetworkChannelExtension
    {
        public static void SendMessage(INetworkChannel networkChannel, string jsonStr)
        {
            UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            byte[] jsonBytes = utf8.GetBytes(jsonStr);
            byte[] encrypted = CryptUtility.AESEncrypt(jsonBytes, CryptUtility.NetMsgPassWord);
            byte[] bytes = new byte[encrypted.Length + 4];
            byte[] headCount = System.BitConverter.GetBytes(encrypted.Length);
            // Puts the length in network byte order to match DeserializePacketHeader. For example,
            // 300 encrypted bytes give 00 00 01 2C, making a 304-byte frame.
            if (System.BitConverter.IsLittleEndian)
                System.Array.Reverse(headCount);
            System.Buffer.BlockCopy(headCount, 0, bytes, 0, 4);
            System.Buffer.BlockCopy(encrypted, 0, bytes, 4, encrypted.Length);
            // 将所有数组类型的数据强转成byte数组才能进行发送
            if (networkChannel.Connected){
                networkChannel.Send(new BytesPacket { bytes = bytes });
            }
                
        }
    }
}
