/*
 * Hands the text of each received JsonPacket to the Lua side.
 */
using GameFramework.Network;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;

namespace Game.Runtime
{
    public class JsonPacketHandler : IPacketHandler
    {
        public int Id
        {
            get
            {
                return 1;
            }
        }

        public void Handle(object sender, Packet packet)
        {
            JsonPacket jsonPacket = packet as JsonPacket;
            // The global NetMsg is looked up for every packet, so Lua can define or replace it at
            // any time. If it is absent, the message is dropped.
            LuaFunction func = ClientApp.Lua.Env.Global.GetInPath<LuaFunction>("NetMsg");
            if (func != null)
            {
                func.Call(jsonPacket.JsonData);
            }
        }
    }
}
