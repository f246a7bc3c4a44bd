/*
 * Drives scene logic written in Lua. Start boots to ProcedureLua with a main that creates the log
 * and updates tables, then stores one shared scene script. Scenes are loaded from Lua through
 * SceneExtension.LoadSceneAddLogic, with a SceneLuaData that names that script and carries a data
 * string. Logic finds the SceneLogic on the loaded scene's "[SceneLogic]" root object. Tests then
 * compare the ordered hook log and the per-scene update counts to check init, enter, timers,
 * pause, activation, quit, restart and duplicate loads.
 */
using System.Collections.Generic;
using System.Text;
using Example;
using Game.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class SceneTests : GameTest
    {
        private const string Scripts = "Assets/Game/BuildResources/LuaScripts/";
        private const string Hero = "Assets/Game/BuildResources/Actors/Hero.prefab";
        // Every hook of a scene script appends "<scene> <hook> [data]" to the global log.
        private const string SceneScript =
            "local function add(what, d) table.insert(log, self.SceneName .. ' ' .. what .. (d and (' ' .. tostring(d)) or '')) end\n" +
            "function OnInit(d) add('init', d) end\n" +
            "function OnEnter(d) add('enter', d) self:CreateTimer(50, 0, function(id) add('timer') return false end) end\n" +
            "function OnPause() add('pause') end\n" +
            "function OnRecover() add('recover') end\n" +
            "function OnActive() add('active') end\n" +
            "function OnInActive() add('inactive') end\n" +
            "function OnUpdate(e, r) updates[self.SceneName] = (updates[self.SceneName] or 0) + 1 end\n" +
            "function OnQuit(d) add('quit', d) end\n" +
            "function OnRayHit(go, point) add('hit ' .. go.name) end\n";

        private void Start()
        {
            Write(Scripts + "main.lua", "log = {}\nupdates = {}\n");
            Write("Assets/Game/BuildResources/PreLoadList.txt", Scripts + "main.lua");
            // The hero prefab only has to exist; the empty text is enough for ShowEmptyEntity.
            Write(Hero, "");
            StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure?.CurrentProcedure is ProcedureLua));
            // The scene script is stored after Lua starts, under "scene", the name each
            // SceneLuaData below passes first.
            ClientApp.Lua.AddScripts(AssetUtility.GetLuaScriptsPath("scene"), Encoding.UTF8.GetBytes(SceneScript));
        }

        private static object[] Lua(string chunk)
        {
            return ClientApp.Lua.Env.DoString(chunk);
        }

        private static string Log()
        {
            // The whole log is joined with commas, so assertions compare ordered hook sequences.
            return (string)Lua("return table.concat(log, ',')")[0];
        }

        private static int Updates(string scene)
        {
            // The Lua number can come back as a long or a double, so Convert handles either.
            return System.Convert.ToInt32(Lua("return updates['" + scene + "'] or 0")[0]);
        }

        private static void LoadFromLua(string scene, string data)
        {
            // The scene name and data are spliced into Lua source between single quotes, so they
            // must not contain quotes.
            Lua("CS.Game.Runtime.SceneExtension.LoadSceneAddLogic(CS.Game.Runtime.ClientApp.Scene, '" + scene +
                "', CS.Game.Runtime.SceneLuaData('scene', '" + data + "'))");
        }

        private static SceneLogic Logic(string scene)
        {
            Scene s = SceneManager.GetSceneByName(scene);
            // A scene that is not loaded is invalid, so Logic returns null until loading has
            // finished.
            if (!s.IsValid())
            {
                return null;
            }
            foreach (GameObject root in s.GetRootGameObjects())
            {
                if (root.name == "[SceneLogic]")
                {
                    return root.GetComponent<SceneLogic>();
                }
            }
            return null;
        }

        private static SceneLogic Load(string scene, string data)
        {
            LoadFromLua(scene, data);
            Assert.True(StepUntil(() => Logic(scene) != null));
            return Logic(scene);
        }

        private static GameObject AddTo(SceneLogic logic, string name, string tag = "Untagged")
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            // Objects are moved into the logic's scene so that its FindName, FindTag, camera and
            // light handling can see them.
            SceneManager.MoveGameObjectToScene(go, logic.Scene);
            return go;
        }

        [Fact]
        public void LuaSceneRunsItsHooksTimersAndRayHits()
        {
            Start();
            SceneLogic logic = Load("Town", "data");
            // OnInit and OnEnter have both run with the data by the time Load returns.
            Assert.Equal("Town init data,Town enter data", Log());
            Assert.Equal(AssetUtility.GetScenePath("Town"), logic.SceneAssetName);
            int updates = Updates("Town");
            Engine.Step();
            Engine.Step();
            Assert.Equal(updates + 2, Updates("Town"));
            Assert.True(StepUntil(() => Log().EndsWith("Town timer"), 10));

            // While paused, OnUpdate stops, and the pause and recover hooks are logged in that
            // order.
            logic.Pause(true);
            updates = Updates("Town");
            Engine.Step();
            Assert.Equal(updates, Updates("Town"));
            logic.Pause(false);
            Assert.EndsWith("Town pause,Town recover", Log());

            AddTo(logic, "Camera", "MainCamera").AddComponent<Camera>();
            GameObject box = AddTo(logic, "Box", "Player");
            GameObject hidden = new GameObject("Hidden");
            hidden.tag = "Player";
            hidden.transform.SetParent(box.transform);
            hidden.SetActive(false);
            // FindName reaches the inactive child. FindTag lists only active objects unless its
            // second argument is true.
            Assert.Same(hidden, logic.FindName("Hidden"));
            Assert.Equal(new[] { box }, logic.FindTag("Player"));
            Assert.Equal(new[] { box, hidden }, logic.FindTag("Player", true));

            box.layer = 8;
            // The mask bit 1 << 8 matches the box's layer 8. The hit is queued, then one press
            // frame and one release frame are stepped.
            logic.HitLayer = 1 << 8;
            PhysicsFeed.EnqueueHit(box.AddComponent<BoxCollider>(), new Vector3(0f, 0f, 5f));
            InputFeed.SetMouseButton(0, true);
            Engine.Step();
            InputFeed.SetMouseButton(0, false);
            Engine.Step();
            Assert.EndsWith("Town hit Box", Log());
        }

        [Fact]
        public void SetActiveSceneSwitchesLogicCamerasAndLights()
        {
            Start();
            SceneLogic a = Load("A", "1");
            SceneLogic b = Load("B", "2");
            Camera cameraA = AddTo(a, "CameraA", "MainCamera").AddComponent<Camera>();
            Light lightA = AddTo(a, "LightA").AddComponent<Light>();
            Camera cameraB = AddTo(b, "CameraB", "MainCamera").AddComponent<Camera>();
            cameraB.gameObject.SetActive(false);

            ClientApp.Scene.SetActiveScene("A");
            Assert.True(a.IsActive);
            Assert.Same(cameraA, ClientApp.Scene.MainCamera);

            ClientApp.Scene.SetActiveScene("B");
            // Switching logs A inactive and B active, disables A's camera and light, re-enables
            // B's inactive camera, and makes it the main camera.
            Assert.EndsWith("A active,A inactive,B active", Log());
            Assert.Equal("B", SceneManager.GetActiveScene().name);
            Assert.False(a.IsActive);
            Assert.False(cameraA.gameObject.activeSelf);
            Assert.False(lightA.gameObject.activeSelf);
            Assert.True(cameraB.gameObject.activeSelf);
            Assert.Same(cameraB, ClientApp.Scene.MainCamera);
            Assert.Equal(AssetUtility.GetScenePath("B"), SceneExtension.ActiveScenePath);
        }

        [Fact]
        public void SafeUnloadSceneQuitsTheLogicAndHidesTheEntities()
        {
            Start();
            SceneLogic logic = Load("Town", "data");
            ClientApp.Scene.SetActiveScene("Town");
            int id = ClientApp.Entity.ShowEmptyEntity(Hero, "Player");
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(id)));
            // The entity is parented under the logic, so unloading the scene must also hide it.
            ClientApp.Entity.GetEntity(id).transform.SetParent(logic.transform);

            Lua("CS.Game.Runtime.SceneExtension.SafeUnloadScene(CS.Game.Runtime.ClientApp.Scene, 'Town', 'bye')");
            Assert.EndsWith("Town quit bye", Log());
            Assert.False(ClientApp.Entity.HasEntity(id));
            Assert.False(ClientApp.Scene.SceneIsLoaded(AssetUtility.GetScenePath("Town")));
            Assert.False(SceneManager.GetSceneByName("Town").IsValid());
            // After the unload, the active scene path falls back to the start scene.
            Assert.Equal("Assets/Game/Start.unity", SceneExtension.ActiveScenePath);
        }

        [Fact]
        public void RestartRunsOnInitNowAndOnEnterLaterOnAFreshLogic()
        {
            Start();
            SceneLogic first = Load("Town", "data");
            // Restart logs quit without data and runs OnInit on a new logic right away; OnEnter
            // follows within 20 frames.
            ClientApp.Scene.Restart("Town", new SceneLuaData("scene", "again"));
            Assert.EndsWith("Town quit,Town init again", Log());
            Assert.NotSame(first, Logic("Town"));
            Assert.True(StepUntil(() => Log().EndsWith("Town enter again"), 20));
        }

        [Fact]
        public void SceneLoadEventGetsUpdateAndSuccess()
        {
            Start();
            // userData "u" reaches both Lua callbacks as their data argument.
            Lua("calls = {}\n" +
                "local e = CS.Game.Runtime.SceneLoadEvent()\n" +
                "e.userData = 'u'\n" +
                "e.Update = function(name, progress, data) table.insert(calls, 'update ' .. name .. ' ' .. data) end\n" +
                "e.Success = function(name, duration, data) table.insert(calls, 'success ' .. name .. ' ' .. data) end\n" +
                "CS.Game.Runtime.ClientApp.Scene:LoadScene(CS.Game.Runtime.AssetUtility.GetScenePath('Field'), e)");
            string path = AssetUtility.GetScenePath("Field");
            Assert.True(StepUntil(() => ((string)Lua("return table.concat(calls, ',')")[0]).Contains("success")));
            // Exactly one update call comes before the success call.
            Assert.Equal("update " + path + " u,success " + path + " u", Lua("return table.concat(calls, ',')")[0]);
            Assert.True(ClientApp.Scene.SceneIsLoaded(path));
            Assert.Equal(path, SceneManager.GetSceneByName("Field").path);
        }

        [Fact]
        public void LoadingASceneStillLoadingLogsAndLoadsOnce()
        {
            Start();
            List<string> errors = new List<string>();
            Application.logMessageReceived += (condition, stack, type) =>
            {
                if (type == LogType.Error)
                {
                    errors.Add(condition);
                }
            };
            // The second load is issued while the first is still loading; only the "one" hooks
            // must appear, and one error is logged.
            LoadFromLua("Town", "one");
            LoadFromLua("Town", "two");
            Assert.True(StepUntil(() => Logic("Town") != null));
            Engine.Step();
            Assert.Equal("Town init one,Town enter one", Log());
            Assert.Contains("场景正在加载中: Town", errors);
        }
    }
}
