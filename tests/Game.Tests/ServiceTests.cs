/*
 * Drives the running client's services (timers, settings, localization, quality, role bloom,
 * screenshots, the SDK bridge and web requests), mostly from Lua, and checks their effects in C#.
 * Most tests call Start, which writes a main.lua that creates the global fired table and waits for
 * the Lua procedure. Lua callbacks append to fired, and Fired joins the table with commas for the
 * assertions. Tests change Time.timeScale and Application.platform, and Dispose resets both.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using Game.Runtime;
using Servers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests : GameTest
    {
        /// <summary>
        /// Folder the Lua loader reads scripts from; main.lua and the preload list both point into
        /// it.
        /// </summary>
        private const string Scripts = "Assets/Game/BuildResources/LuaScripts/";

        /// <summary>
        /// Writes a main.lua that only creates the global fired table, lists it in the preload
        /// list, builds the start scene under Root and steps until the procedure manager reaches
        /// ProcedureLua, so every later Lua call runs after fired exists.
        /// </summary>
        private void Start()
        {
            Write(Scripts + "main.lua", "fired = {}\n");
            Write("Assets/Game/BuildResources/PreLoadList.txt", Scripts + "main.lua");
            StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure?.CurrentProcedure is ProcedureLua));
        }

        /// <summary>
        /// Runs the chunk in the client's Lua environment and returns its return values, so "return
        /// a, b" gives a two-element array.
        /// </summary>
        private static object[] Lua(string chunk)
        {
            return ClientApp.Lua.Env.DoString(chunk);
        }

        private static string Fired()
        {
            // table.concat yields an empty string while fired is empty, which the web request test
            // polls for.
            return (string)Lua("return table.concat(fired, ',')")[0];
        }

        /// <summary>
        /// Both values are static, and the timer, screenshot and SDK tests alter them; restoring
        /// them keeps one test's settings out of the next.
        /// </summary>
        public override void Dispose()
        {
            Time.timeScale = 1f;
            Application.platform = RuntimePlatform.WindowsEditor;
            base.Dispose();
        }

        [Fact]
        public void TimersFireOnceRepeatAndFollowTheTimeScale()
        {
            Start();
            // Four timers: once (100, no repeat, returns false), rep (50, then every 50, returns
            // true), gone (deleted before it can fire) and an unscaled one. Deleting the unknown
            // id 9999 from both lists must not throw. The once callback logs whether the id it
            // receives equals the id Add returned.
            Lua("local t = CS.Game.Runtime.ClientApp.Timer\n" +
                "once = t:Add(100, 0, function(id) table.insert(fired, 'once ' .. tostring(id == once)) return false end)\n" +
                "rep = t:Add(50, 50, function(id) table.insert(fired, 'rep') return true end)\n" +
                "local gone = t:Add(50, 0, function(id) table.insert(fired, 'gone') return false end)\n" +
                "t:AddUnscaled(100, 0, function(id) table.insert(fired, 'unscaled') return false end)\n" +
                "t:Delete(gone) t:Delete(9999) t:DeleteUnscaled(9999)");
            // With the time scale at 0 the scaled timers stand still, so after ten steps only the
            // unscaled timer has fired.
            Time.timeScale = 0f;
            for (int i = 0; i < 10; i++)
            {
                Engine.Step();
            }
            Assert.Equal("unscaled", Fired());

            Time.timeScale = 1f;
            // Five 0.06 s steps: rep fires in each of them, and once fires in the second step at
            // 120 ms rather than the first at 60 ms, which fits delays given in milliseconds; gone
            // never appears.
            for (int i = 0; i < 5; i++)
            {
                Engine.Step(0.06f);
            }
            Assert.Equal("unscaled,rep,once true,rep,rep,rep,rep", Fired());
            // After both are deleted, a 0.2 s step adds nothing, so the count stays at the seven
            // entries above.
            Lua("CS.Game.Runtime.ClientApp.Timer:Delete(rep) CS.Game.Runtime.ClientApp.Timer:Delete(once)");
            Engine.Step(0.2f);
            Assert.Equal(7, Fired().Split(',').Length);
        }

        [Fact]
        public void SettingsSavedFromLuaAreReadBackInTheNextRun()
        {
            Start();
            // Saves one value of each type plus a key that is removed before Save, so that key
            // must not survive.
            Lua("local s = CS.Game.Runtime.ClientApp.Setting\n" +
                "s:SetString('name', 'hero') s:SetInt('level', 7) s:SetFloat('volume', 0.5) s:SetBool('music', true)\n" +
                "s:SetString('old', 'x') s:RemoveSetting('old') s:Save()");
            // Engine.Reset and a second Start give a fresh client that can only see the values
            // through what Save wrote.
            Engine.Reset();
            Start();
            // Returns three values: the four settings joined by spaces, whether the removed key
            // exists, and GetInt with a default of 3 for a key that was never set.
            object[] read = Lua("local s = CS.Game.Runtime.ClientApp.Setting\n s:Load()\n" +
                "return s:GetString('name') .. ' ' .. s:GetInt('level') .. ' ' .. s:GetFloat('volume') .. ' ' .. tostring(s:GetBool('music'))," +
                " s:HasSetting('old'), s:GetInt('missing', 3)");
            Assert.Equal("hero 7 0.5 true", read[0]);
            Assert.Equal(false, read[1]);
            // Convert.ToInt32 accepts whichever numeric type the Lua number arrives as.
            Assert.Equal(3, Convert.ToInt32(read[2]));
        }

        [Fact]
        public void LocalizationReadsTheStringInfosXml()
        {
            const string dictionary = "Assets/Game/BuildResources/Localization/UIdictionary.xml";
            // One StringInfos entry under the key ui holding two items; the text of hp has a {0}
            // placeholder.
            Write(dictionary, "<?xml version=\"1.0\"?><ArrayOfStringInfos><StringInfos><key>ui</key><value>" +
                "<StringItem><ID>ok</ID><text>OK</text></StringItem><StringItem><ID>hp</ID><text>HP {0}</text></StringItem>" +
                "</value></StringInfos></ArrayOfStringInfos>");
            Start();
            Lua("CS.Game.Runtime.ClientApp.Localization:ReadData('" + dictionary + "')");
            // ReadData can finish on a later step, so the test steps, with a limit of 10, until
            // the C# side returns OK for ok.
            Assert.True(StepUntil(() => ClientApp.Localization.GetString("ok") == "OK", 10));
            // GetString with an extra argument fills {0}, giving HP 5.
            Assert.Equal("HP 5", Lua("return CS.Game.Runtime.ClientApp.Localization:GetString('hp', 5)")[0]);
        }

        [Fact]
        public void QualityFollowsTheTestScoreAndReachesTheBloom()
        {
            Start();
            // A camera with a RoleBloom, stepped once so its components start before quality
            // events are counted.
            GameObject camera = new GameObject("Camera");
            Camera cam = camera.AddComponent<Camera>();
            camera.AddComponent<RoleBloom>();
            Engine.Step();
            int events = 0;
            ClientApp.Event.Subscribe(QualityChangeEventArgs.EventId, (s, e) => events++);
            QualitySettingComponent quality = ClientApp.QualitySetting;
            string picked = "";
            // The scores pin the bounds: 64.9 is LOW, 65 and 70 are both MIDDLE, and 70.1 is HIGH.
            // Each level sets Shader.globalMaximumLOD to 100, 200 or 300.
            foreach (float score in new[] { 64.9f, 65f, 70f, 70.1f })
            {
                quality.TestScore = score;
                picked += quality.quality + "/" + Shader.globalMaximumLOD + " ";
            }
            Assert.Equal("LOW/100 MIDDLE/200 MIDDLE/200 HIGH/300 ", picked);
            Assert.Equal(0f, QualitySettings.shadowDistance);
            quality.SetQuality(QualitySettingComponent.Quality.LOW);
            Engine.Step();
            // Five changes were made, four scores (70 keeps MIDDLE) and one SetQuality, and five
            // events have arrived by the step after SetQuality.
            Assert.Equal(5, events);
            // LOW switches MSAA off on the bloom camera, and the HIGH below switches it back on.
            Assert.False(cam.allowMSAA);
            quality.SetQuality(QualitySettingComponent.Quality.HIGH);
            Engine.Step();
            Assert.True(cam.allowMSAA);
        }

        [Fact]
        public void RoleBloomGivesItsMaskBackWhenItsCameraIsDestroyed()
        {
            Start();
            GameObject role = new GameObject("Role");
            new GameObject("Body").AddComponent<SkinnedMeshRenderer>().transform.SetParent(role.transform, false);
            GameObject camera = new GameObject("RoleCamera");
            camera.SetActive(false);
            // The role camera draws into its own texture, so the blur's temporaries differ in size from the mask.
            camera.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24);
            RoleBloom bloom = camera.AddComponent<RoleBloom>();
            bloom.blurShader = Shader.Find("Hidden/Blur");
            bloom.outlineShader = Shader.Find("Hidden/Outline");
            bloom._targetObject = role;
            // A temporary of the mask's size waits in the pool, so the bloom takes it as its mask.
            RenderTexture mask = RenderTexture.GetTemporary(Screen.width >> 1, Screen.height >> 1, 0);
            RenderTexture.ReleaseTemporary(mask);
            // Activating the camera starts the bloom, which then takes the pooled texture.
            camera.SetActive(true);
            Engine.Step();
            // While the bloom holds the mask, a request for the same size yields a different
            // texture.
            Assert.NotSame(mask, RenderTexture.GetTemporary(Screen.width >> 1, Screen.height >> 1, 0));
            UnityEngine.Object.Destroy(camera);
            Engine.Step();
            // Destroying the camera makes the bloom release the mask to the pool, so the next
            // request of that size gets the very same object.
            Assert.Same(mask, RenderTexture.GetTemporary(Screen.width >> 1, Screen.height >> 1, 0));
        }

        [Fact]
        public void ScreenshotIsWrittenUnderDataPathOrPersistentDataPath()
        {
            // Builds the scene without Start, because the screenshot needs no Lua.
            StartScene.Build(Root);
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            string path = Screenshot.CaptureCamera(camera);
            // On the editor platform the file goes to dataPath; its first byte, 0x89, is the first
            // byte of the PNG signature.
            Assert.Equal(Application.dataPath + "/Screenshot.png", path);
            Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
            // On Android the same call writes under persistentDataPath instead.
            Application.platform = RuntimePlatform.Android;
            Assert.Equal(Application.persistentDataPath + "/Screenshot.png", Screenshot.CaptureCamera(camera));
        }

        /// <summary>The kit switched on: the SDK object is made again on Android (ClientApp takes it when it starts).</summary>
        private static SDKComponent StartKitOn()
        {
            // Removes the SDK object the scene made, so GameObject.Find("SDK") in the tests
            // reaches only the new one.
            UnityEngine.Object.DestroyImmediate(GameObject.Find("SDK"));
            Application.platform = RuntimePlatform.Android;
            GameObject go = new GameObject("SDK");
            // Building the object inactive defers the component's Awake until activation, so
            // m_IsOpenSDK is already true when Awake runs.
            go.SetActive(false);
            SDKComponent sdk = go.AddComponent<SDKComponent>();
            sdk.m_IsOpenSDK = true;
            go.SetActive(true);
            Application.platform = RuntimePlatform.WindowsEditor;
            Engine.Step();
            Application.platform = RuntimePlatform.Android;
            return sdk;
        }

        private static AndroidJavaCall LastCall(string method)
        {
            // Last throws if the bridge recorded no call to that method.
            return AndroidBridge.Calls.Last(c => c.Method == method);
        }

        [Fact]
        public void SdkWithTheKitOffCallsBackAtOnceAndSendsNothing()
        {
            Start();
            Application.platform = RuntimePlatform.Android;
            bool called = false;
            // With the kit off, Initialized calls back at once, and CallPlatformAction returns
            // without touching the Android bridge.
            ClientApp.SDK.Initialized(() => called = true);
            ClientApp.SDK.CallPlatformAction("SDK_PlatformCallback", "share", "a");
            Assert.True(called);
            Assert.Empty(AndroidBridge.Calls);
        }

        [Fact]
        public void SdkWithTheKitOnSendsInitAndParsesTheReplies()
        {
            StartScene.Build(Root);
            SDKComponent sdk = StartKitOn();
            // Starting with the kit on asks the bridge for the OS, naming the object SDK and the
            // reply message SDK_GetOS.
            Assert.Equal(new object[] { "SDK", "SDK_GetOS", "OS" }, LastCall("getSdkData").Args);
            string result = "";
            // Initialized sends init and then waits: neither callback runs until the reply message
            // arrives.
            sdk.Initialized(() => result += "init ", () => result += "error ");
            Assert.Equal(new object[] { "SDK", "SDK_InitCallBack" }, LastCall("init").Args);
            Assert.Equal("", result);

            // A success reply runs the success callback and then asks the bridge for the disk
            // space.
            GameObject.Find("SDK").SendMessage("SDK_InitCallBack", "success");
            Assert.Equal("init ", result);
            Assert.Equal(new object[] { "SDK", "SDK_GetDiskSpace", "diskspace" }, LastCall("getSdkData").Args);
            // Replies are comma-separated key,value pairs; value carries the free space, which is
            // stored as text.
            GameObject.Find("SDK").SendMessage("SDK_GetDiskSpace", "ret,1,value,2048");
            Assert.Equal("2048", sdk.DiskSpace);
            GameObject.Find("SDK").SendMessage("SDK_GetDiskSpace", "ret,1,value,0");

            // An empty reply runs the error callback, and result keeps the earlier init.
            GameObject.Find("SDK").SendMessage("SDK_InitCallBack", "");
            Assert.Equal("init error ", result);
        }

        [Fact]
        public void CallPlatformActionSendsItsArgumentsCommaJoinedAndTheReplyReachesLua()
        {
            Start();
            SDKComponent sdk = StartKitOn();
            sdk.CallPlatformAction("SDK_PlatformCallback", "share", "a", "b", "c");
            // The callback name and the action pass through unchanged, the remaining arguments
            // arrive joined by commas, and the separator comes last.
            Assert.Equal(new object[] { "SDK", "SDK_PlatformCallback", "share", "a,b,c", "," }, LastCall("doPlatformAction").Args);

            Lua("function SDK_PlatformCallback(r) table.insert(fired, r) end");
            // The reply message is routed to the Lua global function that has the same name.
            GameObject.Find("SDK").SendMessage("SDK_PlatformCallback", "shared");
            Assert.Equal("shared", Fired());
        }

        [Fact]
        public void WebRequestAgentHelperFromLuaRaisesItsCompleteEvent()
        {
            // The server serves the web folder under Root, and the file is written before the
            // client starts.
            using (CdnServer server = new CdnServer(Path.Combine(Root, "web")))
            {
                Write("web/hello.txt", "hi");
                server.Start();
                Start();
                // In xLua the '+' argument adds the Lua function as a handler of the event; the
                // handler records the response body followed by the UserData.
                Lua("local h = CS.UnityGameFramework.Runtime.WWWWebRequestAgentHelper()\n" +
                    "h:WebRequestAgentHelperComplete('+', function(sender, e)\n" +
                    "  table.insert(fired, CS.System.Text.Encoding.UTF8:GetString(e:GetWebResponseBytes()) .. ' ' .. e.UserData) end)\n" +
                    "h:Request('http://127.0.0.1:" + server.Port + "/hello.txt', 'u')");
                // Up to 500 rounds of a 10 ms sleep and a step, about five seconds, which gives
                // the server thread time to answer; the loop stops as soon as fired holds an
                // entry.
                for (int i = 0; i < 500 && Fired() == ""; i++)
                {
                    Thread.Sleep(10);
                    Engine.Step();
                }
                Assert.Equal("hi u", Fired());
            }
        }
    }
}
