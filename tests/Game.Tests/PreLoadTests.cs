/*
 * Tests the preload stage that leads into ProcedureLua. Each test writes PreLoadList.txt and its
 * assets under the test root, builds the start scene, and steps frames until ProcedureLua is
 * current. The listed assets end up where each kind belongs: Lua scripts in the Lua component,
 * behavior trees in BehaviorAsset, and video bytes in a file on disk. PreLoadCompleteEventArgs
 * reports progress per asset. Other tests cover a malformed list, running the preloader again,
 * package resource mode, the PC Lua procedure reading a local folder, and the resource failure
 * callback.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using Game.Runtime;
using GameFramework.Resource;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class PreLoadTests : GameTest
    {
        private const string Main = "Assets/Game/BuildResources/LuaScripts/main.lua";
        /// <summary>
        /// main counts OnGameUpdate calls, so a test can check that main receives one update per
        /// frame.
        /// </summary>
        private const string MainScript = "frames = 0\nfunction OnGameUpdate(e, r) frames = frames + 1 end\n";

        private bool InLua()
        {
            return ClientApp.Procedure != null && ClientApp.Procedure.CurrentProcedure is ProcedureLua;
        }

        [Fact]
        public void PreLoadStoresScriptsTreesAndVideosThenRunsLuaMain()
        {
            const string tree = "Assets/Game/BuildResources/behavior/Idle.asset";
            const string video = "Assets/Game/BuildResources/Videos/intro.mp4.bytes";
            Write(Main, MainScript);
            Write(tree, "{\"type\":\"BehaviorDesigner.Runtime.ExternalBehaviorTree\",\"root\":{\"task\":\"Sequence\",\"children\":[]}}");
            Write(video, "video bytes");
            Write("Assets/Game/BuildResources/PreLoadList.txt", Main + "\n" + tree + "\n" + video);
            StartScene.Build(Root);
            Engine.Step();
            List<string> progress = new List<string>();
            // The subscription is made after one stepped frame yet still catches all three
            // progress events, so none of them fire in that first frame.
            ClientApp.Event.Subscribe(PreLoadCompleteEventArgs.EventId, (s, e) =>
            {
                PreLoadCompleteEventArgs args = (PreLoadCompleteEventArgs)e;
                progress.Add(args.Progress + "/" + args.MaxProgress + " " + args.AssetName);
            });

            Assert.True(StepUntil(InLua));
            // Progress follows list order: Progress runs 1 to 3 against MaxProgress 3, paired with
            // each asset name.
            Assert.Equal(new[] { "1/3 " + Main, "2/3 " + tree, "3/3 " + video }, progress);
            Assert.NotNull(ClientApp.Lua.GetScripts("main"));
            Assert.NotNull(ClientApp.BehaviorAsset.GetAsset(tree));
            // The stored file "intro.mp4.bytes" is written back out under the name "intro.mp4".
            Assert.Equal("video bytes", File.ReadAllText(AssetUtility.GetDeVideoPath("intro.mp4")));
            int frames = ClientApp.Lua.Env.Global.Get<int>("frames");
            Engine.Step();
            Engine.Step();
            // Two more frames must add exactly two OnGameUpdate calls.
            Assert.Equal(frames + 2, ClientApp.Lua.Env.Global.Get<int>("frames"));
        }

        [Fact]
        public void PreLoadListWithAMissingAssetADuplicateAndATrailingNewlineStillReachesLua()
        {
            const string tree = "Assets/Game/BuildResources/behavior/Idle.asset";
            Write(Main, MainScript);
            Write(tree, "{\"type\":\"BehaviorDesigner.Runtime.ExternalBehaviorTree\",\"root\":{\"task\":\"Sequence\",\"children\":[]}}");
            // The list holds a missing prefab, the tree twice and a trailing newline; preloading
            // must still finish and reach Lua.
            Write("Assets/Game/BuildResources/PreLoadList.txt", Main + "\nAssets/Game/BuildResources/missing.prefab\n" + tree + "\n" + tree + "\n");
            StartScene.Build(Root);
            Assert.True(StepUntil(InLua));
            Assert.NotNull(ClientApp.Lua.GetScripts("main"));
            Assert.NotNull(ClientApp.PreLoad.GetAsset(tree));
        }

        [Fact]
        public void PreLoadCompletesAnEmptyListAndLoadsAnAssetAgain()
        {
            const string tree = "Assets/Game/BuildResources/behavior/Idle.asset";
            Write(Main, MainScript);
            Write(tree, "{\"type\":\"BehaviorDesigner.Runtime.ExternalBehaviorTree\",\"root\":{\"task\":\"Sequence\",\"children\":[]}}");
            Write("Assets/Game/BuildResources/PreLoadList.txt", Main);
            StartScene.Build(Root);
            Assert.True(StepUntil(InLua));
            int completed = 0;
            ClientApp.Event.Subscribe(PreLoadAllCompleteEventArgs.EventId, (s, e) => completed++);
            // StartPreLoad with nothing newly added must still raise the all-complete event within
            // 5 frames.
            ClientApp.PreLoad.StartPreLoad();
            Assert.True(StepUntil(() => completed == 1, 5));
            // The same tree is added and loaded on two more runs; each run raises one all-complete
            // event, so completed goes to 2 and then 3.
            for (int i = 1; i <= 2; i++)
            {
                ClientApp.PreLoad.AddPreLoad(tree);
                ClientApp.PreLoad.StartPreLoad();
                Assert.True(StepUntil(() => completed == 1 + i, 5));
            }
            Assert.NotNull(ClientApp.PreLoad.GetAsset(tree));
        }

        [Fact]
        public void PackageModeReachesLua()
        {
            Write(Main, MainScript);
            Write("Assets/Game/BuildResources/PreLoadList.txt", Main);
            // editorResourceMode false runs the same boot in package resource mode.
            StartScene.Build(Root, editorResourceMode: false);
            Assert.True(StepUntil(InLua));
            Assert.NotNull(ClientApp.Lua.Env.Global.Get<XLua.LuaFunction>("OnGameUpdate"));
        }

        [Fact]
        public void PCLuaLoadsScriptsFromTheLocalFolder()
        {
            string current = Directory.GetCurrentDirectory();
            // prefileList.bytes names the scripts that the PC Lua procedure reads from the
            // LuaScripts folder.
            Write("LuaScripts/prefileList.bytes", "main.lua");
            Write("LuaScripts/main.lua", "pcMain = 'loaded'\n");
            // The working directory is switched to the test root so that "LuaScripts/" resolves
            // there, and the finally block restores it for other tests.
            Directory.SetCurrentDirectory(Root);
            try
            {
                StartScene.Build(Root, "Game.Runtime.ProcedurePCLua");
                Assert.True(StepUntil(InLua));
                Assert.Equal("loaded", ClientApp.Lua.Env.Global.Get<string>("pcMain"));
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }

        [Fact]
        public void LoadingAMissingAssetCallsTheFailureCallback()
        {
            StartScene.Build(Root);
            Engine.Step();
            // Success serves as the unchanged value; StepUntil stops as soon as the failure
            // callback sets another status. Its result is ignored, because the assertions below
            // decide.
            LoadResourceStatus status = LoadResourceStatus.Success;
            bool loaded = false;
            ClientApp.Resource.LoadAsset("Assets/Game/BuildResources/missing.prefab", new LoadAssetCallbacks(
                (name, asset, duration, userData) => loaded = true,
                (name, s, message, userData) => status = s));
            StepUntil(() => status != LoadResourceStatus.Success, 5);
            Assert.False(loaded);
            Assert.Equal(LoadResourceStatus.NotExist, status);
        }
    }
}
