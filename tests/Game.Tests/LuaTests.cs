/*
 * Exercises the game's Lua bridge end to end: each test builds the start scene, stores a main
 * script (and at most one extra module) in XLuaComponent, runs it, then reads the globals the
 * script left behind. Lua reaches C# types through the CS table, and C# pulls Lua functions and
 * tables out as delegates and interfaces. The two sides also exchange events, log messages, JSON
 * and errors.
 */
using System;
using System.Text;
using Example;
using Game.Runtime;
using UnityEngine.StandIn;
using XLua;
using Xunit;

namespace Game.Tests
{
    public class LuaTests : GameTest
    {
        /// <summary>Starts the game, stores the scripts as the preload would and runs main through XLuaComponent.</summary>
        private XLuaComponent StartLuaMain(string mainLua, string moduleName = null, string moduleCode = null)
        {
            StartScene.Build(Root);
            Engine.Step();
            XLuaComponent lua = ClientApp.Lua;
            // The module is stored before main, so it is already there when StartLua runs main and
            // main calls require.
            if (moduleName != null)
            {
                lua.AddScripts(AssetUtility.GetLuaScriptsPath(moduleName), Encoding.UTF8.GetBytes(moduleCode));
            }
            lua.AddScripts(AssetUtility.GetLuaScriptsPath("main"), Encoding.UTF8.GetBytes(mainLua));
            // InitLua comes after every AddScripts call and before StartLua("main"), which runs
            // the stored main script by name.
            lua.InitLua();
            lua.StartLua("main");
            return lua;
        }

        [Fact]
        public void LuaCallsCSharpThroughAWrapAndThroughReflection()
        {
            // The module is stored as "util/helper" but required as "util.helper", so the
            // assertions pass only if the dotted name reaches the stored script. y2 traces as
            // twice(2) = 4. The packet check needs p.Id to read 2.
            LuaTable G = StartLuaMain(@"local helper = require('util.helper')
                local p = CS.Game.Runtime.BytesPacket() p.bytes = 'abc'
                packet = p.Id .. ':' .. p.bytes
                right = CS.FairyGUI.AlignType.__CastFrom('Right') == CS.FairyGUI.AlignType.Right
                y2 = helper.twice(CS.UnityEngine.Vector3(1, 2, 3).y)
                goName = CS.UnityEngine.GameObject('fromLua').name", "util/helper", "return { twice = function(x) return x * 2 end }").Env.Global;
            Assert.Equal("2:abc", G.Get<string>("packet"));
            Assert.True(G.Get<bool>("right"));
            Assert.Equal(4.0, G.Get<double>("y2"));
            Assert.Equal("fromLua", G.Get<string>("goName"));
        }

        [Fact]
        public void EnumWrapsPutTheirValuesAndCastOnTheClassTable()
        {
            // __CastFrom accepts both a name string and an integer; vert is true only if the
            // integer 2 casts to Bottom.
            LuaTable G = StartLuaMain(@"fill = CS.FairyGUI.FillType.__CastFrom('ScaleFree') == CS.FairyGUI.FillType.ScaleFree
                vert = CS.FairyGUI.VertAlignType.__CastFrom(2) == CS.FairyGUI.VertAlignType.Bottom").Env.Global;
            Assert.True(G.Get<bool>("fill"));
            Assert.True(G.Get<bool>("vert"));
        }

        [Fact]
        public void LuaFunctionsBecomeDelegatesAndTablesBecomeBridgedInterfaces()
        {
            LuaTable G = StartLuaMain("function OnUpdate(a, b) sum = a + b end listener = { OnTweenStart = function(self, t) started = 1 end }").Env.Global;
            Action<float, float> update;
            // The out overload turns the Lua function into a typed delegate; calling it with 1.5
            // and 2 sets the Lua global sum to 3.5.
            G.Get("OnUpdate", out update);
            update(1.5f, 2f);
            Assert.Equal(3.5, G.Get<double>("sum"));
            // The table is bridged to ITweenListener; its function receives the table as self and
            // null as t, and sets started.
            G.Get<FairyGUI.ITweenListener>("listener").OnTweenStart(null);
            Assert.Equal(1, G.Get<int>("started"));
            // Two separate fetches of the same Lua function as Action must compare equal with ==.
            Assert.True(G.Get<Action>("OnUpdate") == G.Get<Action>("OnUpdate"));
        }

        [Fact]
        public void RapidJsonRoundTripsATable()
        {
            LuaTable G = StartLuaMain(@"local json = require('rapidjson')
                text = json.encode({ name = 'hero', level = 3, items = {10, 20, 30}, ok = true }, { sort_keys = true })
                local b = json.decode(text)
                roundTrip = b.name == 'hero' and b.level == 3 and #b.items == 3 and b.items[2] == 20 and b.ok").Env.Global;
            // sort_keys fixes the key order, so the encoded text can be compared exactly; the
            // items array and the integer level survive unchanged.
            Assert.Equal("{\"items\":[10,20,30],\"level\":3,\"name\":\"hero\",\"ok\":true}", G.Get<string>("text"));
            Assert.True(G.Get<bool>("roundTrip"));
        }

        [Fact]
        public void EventsAndLogPassBetweenLuaAndCSharp()
        {
            XLuaComponent lua = StartLuaMain(@"CS.Game.Runtime.ClientApp.Lua:Subscribe(1001, function(d) received = d end)
                function SendToCSharp(v) CS.Game.Runtime.ClientApp.Lua:Fire(1002, v) end
                function OnLogMessageReceived(m, s, t) lastLog = m end");
            lua.Fire(1001, "from C#");
            // A frame is stepped before the check so that the fired event reaches the Lua handler.
            Engine.Step();
            Assert.Equal("from C#", lua.Env.Global.Get<string>("received"));
            object got = null;
            lua.Subscribe(1002, d => got = d);
            lua.Env.Global.Get<LuaFunction>("SendToCSharp").Call(42);
            Engine.Step();
            Assert.Equal(42, got);
            UnityEngine.Debug.Log("seen by Lua");
            // No frame is stepped after Debug.Log, so the Lua OnLogMessageReceived handler has
            // already run when the assertion reads lastLog.
            Assert.Equal("seen by Lua", lua.Env.Global.Get<string>("lastLog"));
        }

        [Fact]
        public void ErrorsCrossInBothDirections()
        {
            LuaTable G = StartLuaMain(@"function Fail() error('broken in lua') end
                local ok, err = pcall(function() return CS.System.IO.File.ReadAllText('/no/such/file.txt') end)
                csharpOk, csharpErr = ok, err").Env.Global;
            // A Lua error() call surfaces in C# as a LuaException whose message carries the Lua
            // text.
            LuaException e = Assert.Throws<LuaException>(() => G.Get<LuaFunction>("Fail").Call());
            Assert.Contains("broken in lua", e.Message);
            Assert.False(G.Get<bool>("csharpOk"));
            // The C# exception from the missing file is caught by pcall inside Lua, leaving ok
            // false and an error text with the "c# exception:" prefix.
            Assert.Contains("c# exception:", G.Get<string>("csharpErr"));
        }
    }
}
