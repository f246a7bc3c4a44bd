/*
 * Incoming packet that holds one decrypted JSON string. NetworkChannelHelper.DeserializePacket
 * builds it from ReferencePool, and it is handled by JsonPacketHandler, whose Id matches this
 * packet's 1.
 */
using GameFramework;
using GameFramework.Network;
using GameFramework.Resource;
using XLua;
using UnityEngine;

namespace Game.Runtime
{
    public class JsonPacket : Packet
    {
        public string JsonData
        {
            get;
            set;
        }

        public override int Id
        {
            get
            {
                return 1;
            }
        }

        public override void Clear()
        {
            // Resets the text when the packet goes back to the pool.
            JsonData = string.Empty;
        }
    }
}
