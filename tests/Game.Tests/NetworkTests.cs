/*
 * Checks the client's TCP game channel against a local GameServer. The constructor writes a Lua
 * main and a preload list naming it, boots to ProcedureLua, and records network error and closed
 * events. Each test calls the Lua functions Open and Send and then polls with WaitUntil until the
 * Lua globals received and msgN show the echoed JSON, or until the channel state changes. Some
 * tests set Lua flags first, such as byHost or answer, which change how Open connects and how
 * heartbeats respond.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Example;
using Game.Runtime;
using GameFramework.Network;
using Servers;
using UnityEngine.StandIn;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game channel driven from Lua: the test's Lua main creates the channel with the game's
    /// NetworkChannelHelper, gets the address (given by the test) back through SDK_GetIpType, connects
    /// and sends with NetworkChannelExtension.SendMessage; the stand-in server echoes every frame.
    /// </summary>
    public class NetworkTests : GameTest
    {
        private const string Main = "Assets/Game/BuildResources/LuaScripts/main.lua";
        /// <summary>
        /// NetMsg stores the Nth arriving message in the global msgN. SendHeartBeat counts every
        /// heartbeat but only sends JSON while answer is true. byHost makes SDK_GetIpType connect
        /// with the host string instead of a parsed IPAddress. Open reuses an existing channel
        /// global because of the "channel or" form.
        /// </summary>
        private const string MainScript = @"
received = 0
heartbeats = 0
function NetMsg(json) received = received + 1; _G['msg' .. received] = json end
function SendHeartBeat()
    heartbeats = heartbeats + 1
    if answer then Send('{""heartbeat"":' .. heartbeats .. '}') end
end
function SDK_GetIpType(ip, port, family)
    gotIp = ip
    gotFamily = tostring(family)
    if byHost then channel:Connect(ip, port) else channel:Connect(CS.System.Net.IPAddress.Parse(ip), port) end
end
function Open(host, port, interval)
    channel = channel or CS.Game.Runtime.ClientApp.Network:CreateNetworkChannel('game', CS.GameFramework.Network.ServiceType.Tcp, CS.Game.Runtime.NetworkChannelHelper())
    channel.HeartBeatInterval = interval
    CS.Game.Runtime.ClientApp.SDK:GetIpType(host, port)
end
function Send(json) CS.Game.Runtime.NetworkChannelExtension.SendMessage(channel, json) end
";

        private readonly GameServer m_Server = new GameServer();
        /// <summary>
        /// The error codes from every NetworkErrorEventArgs are kept in order, so a test can check
        /// the first one.
        /// </summary>
        private readonly List<NetworkErrorCode> m_Errors = new List<NetworkErrorCode>();
        /// <summary>
        /// Counts NetworkClosedEventArgs; tests expect exactly one close per failed or dropped
        /// connection.
        /// </summary>
        private int m_Closed;

        public NetworkTests()
        {
            CryptUtility.NetMsgPassWord = "test-key";
            Write(Main, MainScript);
            // The preload list names only main.lua, so the preload stores it and ProcedureLua then
            // runs it.
            Write("Assets/Game/BuildResources/PreLoadList.txt", Main);
            StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure != null && ClientApp.Procedure.CurrentProcedure is ProcedureLua));
            ClientApp.Event.Subscribe(NetworkErrorEventArgs.EventId, (s, e) => m_Errors.Add(((NetworkErrorEventArgs)e).ErrorCode));
            ClientApp.Event.Subscribe(NetworkClosedEventArgs.EventId, (s, e) => m_Closed++);
        }

        private static INetworkChannel Channel => ClientApp.Network.GetNetworkChannel("game");

        private static T Global<T>(string name) => ClientApp.Lua.Env.Global.Get<T>(name);

        private static void Call(string name, params object[] args) => ClientApp.Lua.Env.Global.Get<XLua.LuaFunction>(name).Call(args);

        private static int Received => Global<int>("received");

        /// <summary>Steps frames (with a short real pause, the socket works on its own threads) until the condition holds, at most a few seconds.</summary>
        private static bool WaitUntil(Func<bool> condition, int milliseconds = 3000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Engine.Step();
                Thread.Sleep(5);
            }
            return true;
        }

        private void Open(float heartBeatInterval = 30f)
        {
            m_Server.Start();
            Call("Open", "127.0.0.1", m_Server.Port, heartBeatInterval);
            Assert.Equal("127.0.0.1", Global<string>("gotIp"));
            // family passes through tostring in Lua, so Contains matches the InterNetwork name
            // reported for the IPv4 loopback address.
            Assert.Contains("InterNetwork", Global<string>("gotFamily"));
            Assert.True(WaitUntil(() => Channel.Connected));
        }

        [Fact]
        public void AJsonMessageFromLuaComesBackToLuaNetMsg()
        {
            Open();
            // The é checks that non-ASCII text survives the trip out and back as a single frame.
            const string json = "{\"cmd\":\"login\",\"name\":\"héros\",\"level\":3}";
            Call("Send", json);
            Assert.True(WaitUntil(() => Received == 1));
            Assert.Equal(json, Global<string>("msg1"));
            Assert.Equal(1, m_Server.FramesReceived);
            Assert.True(Channel.Connected);
        }

        [Fact]
        public void AMessageSplitAcrossSeveralReadsArrivesWhole()
        {
            // With byHost set, SDK_GetIpType connects with the raw host string.
            ClientApp.Lua.Env.DoString("byHost = true");
            Open();
            // From here the server writes its echoes in 7-byte pieces 5 ms apart. The first JSON
            // is 291 characters (40 quoted "item" values), so it alone spans at least 42 reads
            // that the client must join.
            m_Server.ChunkSize = 7;
            m_Server.ChunkDelayMilliseconds = 5;
            string json = "{\"items\":[" + string.Join(",", new string('x', 40).ToCharArray()) + "]}";
            json = json.Replace("x", "\"item\"");
            Call("Send", json);
            // The second message is sent straight after the first, so its bytes can arrive in the
            // same reads as the tail of the first.
            Call("Send", "{\"second\":true}");
            Assert.True(WaitUntil(() => Received == 2));
            Assert.Equal(json, Global<string>("msg1"));
            Assert.Equal("{\"second\":true}", Global<string>("msg2"));
        }

        [Fact]
        public void TwoMissedHeartBeatsCloseTheChannel()
        {
            int misses = 0;
            ClientApp.Event.Subscribe(NetworkMissHeartBeatEventArgs.EventId, (s, e) => misses = ((NetworkMissHeartBeatEventArgs)e).MissCount);
            // While answer is true, each heartbeat sends JSON that is echoed back, which raises
            // received and keeps the link alive.
            ClientApp.Lua.Env.DoString("answer = true");
            Open(0.25f);
            Assert.True(WaitUntil(() => Received >= 3));
            Assert.True(Channel.Connected);
            Assert.Equal(0, misses);
            // Heartbeats stop being answered; the channel must drop after exactly two misses while
            // SendHeartBeat keeps firing at least twice more.
            ClientApp.Lua.Env.DoString("answer = false");
            int heartbeats = Global<int>("heartbeats");
            Assert.True(WaitUntil(() => !Channel.Connected));
            Assert.Equal(2, misses);
            Assert.True(Global<int>("heartbeats") >= heartbeats + 2);
            Assert.True(WaitUntil(() => m_Closed == 1));
            Assert.True(WaitUntil(() => m_Server.ClientCount == 0));
        }

        [Fact]
        public void ConnectingToAClosedPortRaisesNetworkErrorAndClosesTheChannel()
        {
            // The server is started and stopped only to learn a port that nothing listens on any
            // more.
            m_Server.Start();
            int port = m_Server.Port;
            m_Server.Stop();
            Call("Open", "127.0.0.1", port, 30f);
            Assert.True(WaitUntil(() => m_Errors.Count > 0));
            Assert.Equal(NetworkErrorCode.ConnectError, m_Errors[0]);
            Assert.True(WaitUntil(() => m_Closed == 1));
            Assert.False(Channel.Connected);
        }

        [Fact]
        public void AMessageIsNotSentWhileTheChannelIsNotConnected()
        {
            m_Server.Start();
            // The channel is created without connecting. Open later reuses it, and the early send
            // must never reach the server: one frame, one echo and no error.
            ClientApp.Lua.Env.DoString("channel = CS.Game.Runtime.ClientApp.Network:CreateNetworkChannel('game', CS.GameFramework.Network.ServiceType.Tcp, CS.Game.Runtime.NetworkChannelHelper())");
            Call("Send", "{\"early\":true}");
            Open();
            Call("Send", "{\"late\":true}");
            Assert.True(WaitUntil(() => Received == 1));
            Assert.Equal("{\"late\":true}", Global<string>("msg1"));
            // A short 200 ms wait that should time out confirms that no second message arrives.
            Assert.False(WaitUntil(() => Received > 1, 200));
            Assert.Equal(1, m_Server.FramesReceived);
            Assert.Empty(m_Errors);
        }

        public override void Dispose()
        {
            // The server stops before the base teardown so that its sockets are closed first.
            m_Server.Stop();
            base.Dispose();
        }
    }
}
