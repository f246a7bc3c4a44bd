/*
 * Outgoing packet that carries an already framed and encrypted byte array. Its Id of 2 keeps it
 * apart from JsonPacket's Id of 1.
 */
using GameFramework;
using GameFramework.Network;
using GameFramework.Resource;
using XLua;
using UnityEngine;

namespace Game.Runtime
{
    public class BytesPacket : Packet
    {
        public byte[] bytes
        {
            get;
            set;
        }

        public override int Id
        {
            get
            {
                return 2;
            }
        }

        public override void Clear()
        {

        }
    }
}
