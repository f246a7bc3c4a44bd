using GameFramework.Network;
using System.Text;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public static class NetworkChannelExtension
    {
        public static void SendMessage(INetworkChannel m_NetworkChannel, string jsonStr)
        {
            UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            byte[] bytes1 = utf8.GetBytes(jsonStr);
            byte[] aes1 = CryptUtility.AESEncrypt(bytes1, CryptUtility.NetMsgPassWord);
            byte[] bytes = new byte[aes1.Length + 4];
            byte[] headCount = System.BitConverter.GetBytes(aes1.Length);
            if (System.BitConverter.IsLittleEndian)
                System.Array.Reverse(headCount);
            System.Buffer.BlockCopy(headCount, 0, bytes, 0, 4);
            System.Buffer.BlockCopy(aes1, 0, bytes, 4, aes1.Length);
            // 将所有数组类型的数据强转成byte数组才能进行发送
            if (m_NetworkChannel.Connected){
                m_NetworkChannel.Send(new BytesPacket { bytes = bytes });
            }
                
        }
    }
}
