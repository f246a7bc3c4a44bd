/*
 * Pooled header that carries the body length DeserializePacketHeader parsed from the four-byte
 * prefix. Clear zeroes it for reuse.
 */
using GameFramework;
using GameFramework.Network;
using GameFramework.Resource;

namespace Game.Runtime
{
    public class PacketHeader : IPacketHeader, IReference
    {
        /// <summary>
        /// 获取协议长度。
        /// </summary>
        public int PacketLength
        {
            get;
            set;
        }

        public void Clear()
        {
            PacketLength = 0;
        }
    }
}
