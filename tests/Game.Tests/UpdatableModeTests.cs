/*
 * Runs the updatable resource flow, starting from a fresh engine, against a CDN folder in a
 * temporary directory. The constructor builds two resources, a version list for resource version
 * 7, and the game version config. Each test calls Start with the free disk space the SDK reports,
 * then drives the loading screen's boxes through WaitForBox and checks the procedure, the events
 * and the loaded assets. Dispose restores the proxy, stops the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Example;
using FairyGUI;
using Game.Runtime;
using GameFramework.Resource;
using Servers;
using UnityEngine;
using UnityEngine.StandIn;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// ProcedureLaunch → ProcedureUpdatableMode → ProcedurePreLoad against a CDN folder served by CdnServer,
    /// which is the http_proxy of the test process (the server names in the code point at it).
    /// </summary>
    public class UpdatableModeTests : IDisposable
    {
        private const string ResA = "Assets/Game/BuildResources/Update/a.txt";
        private const string ResB = "Assets/Game/BuildResources/Update/b.txt";
        /// <summary>
        /// A unique folder for each test instance, which Dispose removes along with everything in
        /// it.
        /// </summary>
        private readonly string m_Temp = Path.Combine(Path.GetTempPath(), "upd-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can restore the proxy the process had before.
        /// </summary>
        private readonly string m_OldProxy = Environment.GetEnvironmentVariable("http_proxy");
        private readonly CdnServer m_Cdn;

        public UpdatableModeTests()
        {
            Engine.Reset();
            string res = Path.Combine(m_Temp, "cdn", "bq", "res");
            Directory.CreateDirectory(Path.Combine(res, "Assets/Game/BuildResources/Update"));
            File.WriteAllText(Path.Combine(res, ResA), new string('a', 3000));
            File.WriteAllText(Path.Combine(res, ResB), new string('b', 2000));
            (int length, int hash) = VersionListFile.Write(res, 7, ResA, ResB);
            // The length and hash from VersionListFile.Write fill both the plain and the zip
            // fields of the config.
            string cfg = "{\"LatestGameVersion\":\"1.2.3\",\"InternalResourceVersion\":7,\"VersionListLength\":" + length
                + ",\"VersionListHashCode\":" + hash + ",\"VersionListZipLength\":" + length + ",\"VersionListZipHashCode\":" + hash
                + ",\"UpdateUrl\":[\"http://patch.cdn.example/bq/res\",\"http://res.cdn.example/bq/res\"],\"AppUpdateUrl\":\"\",\"ForceUpdateApp\":false}";
            // The config name carries the game version with dots turned into underscores, plus
            // _debug in debug builds.
            string version = "1_2_3" + (UnityEngine.Debug.isDebugBuild ? "_debug" : string.Empty);
            // new UTF8Encoding(true) writes the file with a byte order mark.
            File.WriteAllText(Path.Combine(m_Temp, "cdn", "bq", "GameResourceVersion_and_" + version + ".cfg"), cfg, new UTF8Encoding(true));
            m_Cdn = new CdnServer(Path.Combine(m_Temp, "cdn"));
            m_Cdn.Start();
            Environment.SetEnvironmentVariable("http_proxy", m_Cdn.ProxyUri);
        }

        public void Dispose()
        {
            SetDiskSpace("0");
            Engine.Reset();
            Environment.SetEnvironmentVariable("http_proxy", m_OldProxy);
            m_Cdn.Stop();
            Directory.Delete(m_Temp, true);
        }

        [Fact]
        public void YesDownloadsBothResourcesAndReachesPreLoad()
        {
            Start("1024");
            List<string> events = new List<string>();
            ClientApp.Event.Subscribe(ResourceUpdateStartEventArgs.EventId, (s, e) => events.Add("start " + ((ResourceUpdateStartEventArgs)e).Name));
            ClientApp.Event.Subscribe(ResourceUpdateSuccessEventArgs.EventId, (s, e) =>
                events.Add("success " + ((ResourceUpdateSuccessEventArgs)e).Name + " " + ((ResourceUpdateSuccessEventArgs)e).Length));
            GComponent box = WaitForBox("yesNoBox");
            // 3000 + 2000 = 5000 bytes to download, shown as 4KB: 5000 / 1024 rounded down.
            Assert.Equal("需要更新資源: 4KB", box.GetChild("msg").text);
            // The version label appends the internal resource version 7 to 1_2_3.
            Assert.Equal("ver.1_2_3_7", Main.GetChild("ver").text);
            box.GetChild("btnYes").onClick.Call();
            StepUntil(() => ClientApp.Procedure.CurrentProcedure is ProcedurePreLoad);
            // Resources update one at a time in version-list order, each start followed by its
            // success with the byte length.
            Assert.Equal(new[] { "start " + ResA, "success " + ResA + " 3000", "start " + ResB, "success " + ResB + " 2000" }, events);
            Assert.Equal(new string('a', 3000), Load(ResA));
            Assert.Equal(new string('b', 2000), Load(ResB));
        }

        [Fact]
        public void FailingFirstServerShowsRetryBoxAndOkAsksSecond()
        {
            // Requests to the first update URL's host fail until the switch is turned back.
            m_Cdn.SetUnreachable("patch.cdn.example", true);
            Start("1024");
            GComponent box = WaitForBox("okBox");
            Assert.Equal("請求下載服務器失敗, 檢查網絡環境點擊確定重新請求!", box.GetChild("msg").text);
            m_Cdn.SetUnreachable("patch.cdn.example", false);
            box.GetChild("btnOK").onClick.Call();
            WaitForBox("yesNoBox");
            // The config requests went first to the first URL's host and, after OK, to the second
            // URL's host.
            Assert.Equal(new[] { "patch.cdn.example", "res.cdn.example" }, Array.ConvertAll(Cfg(m_Cdn.Requests), r => r.Split(' ', '/')[1]));
        }

        [Fact]
        public void FailedResourceShowsRetryBoxAndOkUpdatesItAgain()
        {
            string b = Path.Combine(m_Temp, "cdn", "bq", "res", ResB);
            // Moving b.txt away makes its download fail; it is put back before OK is clicked.
            File.Move(b, b + ".away");
            Start("0"); // MB free, under the 5000 bytes to download: the storage warning
            GComponent yesNo = WaitForBox("yesNoBox");
            Assert.StartsWith("存儲空間不足。資源下載需要[color=#3b9f2e]4KB[/color]", yesNo.GetChild("msg").text);
            yesNo.GetChild("btnYes").onClick.Call();
            GComponent box = WaitForBox("okBox");
            Assert.Equal("有資源更新失敗，檢查網絡環境點擊確定重新更新!", box.GetChild("msg").text);
            File.Move(b + ".away", b);
            box.GetChild("btnOK").onClick.Call();
            StepUntil(() => ClientApp.Procedure.CurrentProcedure is ProcedurePreLoad);
            // The storage warning box is hidden once the retried update succeeds.
            Assert.False(yesNo.visible);
            Assert.Equal(new string('b', 2000), Load(ResB));
        }

        /// <summary>
        /// The loading screen's main window, which holds the version label and the boxes.
        /// </summary>
        private static GComponent Main => LoadingUILogic.Instance.MainWin.asCom;

        private void Start(string diskSpaceMb)
        {
            UnityEngine.Application.version = "1.2.3";
            // Builds the example scene in updatable mode rather than editor mode.
            GameObject root = StartScene.Build(StartScene.FindExampleRoot(), editorResourceMode: false, resourceMode: ResourceMode.Updatable);
            // Set before the first step, so downloads go under the temporary folder.
            root.GetComponent<ResourceComponent>().ReadWritePath = Path.Combine(m_Temp, "rw");
            Engine.Step();
            // Sent after the step, once the scene's SDK object exists.
            SetDiskSpace(diskSpaceMb);
        }

        /// <summary>The free space the publishing kit reports, through the SDK object's reply message.</summary>
        private static void SetDiskSpace(string mb)
        {
            // Uses the same reply format as the SDK's disk space message, with value holding
            // megabytes; the ?. skips the call when no SDK object is found.
            GameObject.Find("SDK")?.SendMessage("SDK_GetDiskSpace", "ret,1,value," + mb);
        }

        private static GComponent WaitForBox(string name)
        {
            // The loading screen may not exist yet, so the instance is checked before its child.
            StepUntil(() => LoadingUILogic.Instance != null && Main.GetChild(name).visible);
            return Main.GetChild(name).asCom;
        }

        private static void StepUntil(Func<bool> condition)
        {
            // Fails the test once 5000 ms of wall-clock time have passed; the 1 ms sleep between
            // steps gives the server thread time to answer.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                Engine.Step();
                Thread.Sleep(1);
            }
        }

        private static string Load(string assetName)
        {
            string text = null;
            // The callback runs on a later step, so the result is polled until it is set.
            ClientApp.Resource.LoadAsset(assetName, new LoadAssetCallbacks((name, asset, duration, userData) => text = ((TextAsset)asset).text));
            StepUntil(() => text != null);
            return text;
        }

        private static string[] Cfg(string[] requests)
        {
            // Keeps only the version config fetches from the server's request log.
            return Array.FindAll(requests, r => r.EndsWith(".cfg"));
        }
    }
}
