/*
 * Exercises single game MonoBehaviours on simulated frames. The tests feed input, raycast hits and
 * trigger events through InputFeed and PhysicsFeed, step Engine, and check transforms, callbacks,
 * GUI text or values read from Lua. The helpers Near, which compares vectors within 0.001, and
 * Child, which builds hierarchies, are shared by the tests. Most tests use bare GameObjects. The
 * BoxRangeCheck and DesignScale tests boot the start scene, and the BoxRangeCheck test also waits
 * for ProcedureLua and shows an entity.
 */
using System.Collections.Generic;
using Example;
using Game.Runtime;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class SceneBehaviourTests : GameTest
    {
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
        }

        private static GameObject Child(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            // worldPositionStays is false, so the child keeps local values set relative to its
            // parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void FpsComponentFromAPrefabDrawsTheRateOnlyOutsideDebugBuilds()
        {
            Engine.AssetRoot = Root;
            // The prefab text names the component type and sets its m_ShowFps field to true.
            Write("Assets/Resources/fps.prefab", "Game.Runtime.FpsComponent m_ShowFps=true\n");
            bool debug = Debug.isDebugBuild;
            try
            {
                Debug.isDebugBuild = false;
                GameObject fps = Object.Instantiate(Resources.Load<GameObject>("fps"));
                // The condition is always false, so StepUntil simply runs its 40-frame cap; after
                // that the text must read 60.00 on the simulated steps.
                GameTest.StepUntil(() => false, 40);
                Assert.Equal(new[] { "<color=#ffffffff><b>FPS: 60.00</b></color>" }, Engine.GuiTexts);
                Object.DestroyImmediate(fps);
                // The second instance runs as a debug build and must draw nothing.
                Debug.isDebugBuild = true;
                Object.Instantiate(Resources.Load<GameObject>("fps"));
                GameTest.StepUntil(() => false, 2);
                Assert.Empty(Engine.GuiTexts);
            }
            finally
            {
                // Debug.isDebugBuild is static, so it is restored for the tests that follow.
                Debug.isDebugBuild = debug;
            }
        }

        [Fact]
        public void AnimationCallBackAddsTheStartEventOnceBesideTheClipsOwnEvents()
        {
            AnimationClip clip = new AnimationClip { name = "attack" };
            // The clip already carries its own AnimeCallBack event before any component sees it.
            clip.AddEvent(new AnimationEvent { functionName = "AnimeCallBack", stringParameter = "hit", time = 0.5f });
            RuntimeAnimatorController controller = new RuntimeAnimatorController { animationClips = new[] { clip } };
            List<string> started = new List<string>();
            foreach (string name in new[] { "hero", "monster" })
            {
                GameObject go = new GameObject(name);
                // The object stays inactive until both components are attached and the callback is
                // set, so nothing runs half configured.
                go.SetActive(false);
                go.AddComponent<Animator>().runtimeAnimatorController = controller;
                go.AddComponent<AnimationCallBack>().animStartCallback = (obj, anim) => started.Add(obj.name + " " + anim);
                go.SetActive(true);
            }
            Engine.Step();
            Assert.Equal(new[] { "hero attack", "monster attack" }, started);
            // Both objects share one clip, yet OnAnimStart is added only once, after the clip's
            // own event.
            Assert.Equal(new[] { "AnimeCallBack", "OnAnimStart" }, System.Array.ConvertAll(clip.events, e => e.functionName));
        }

        [Fact]
        public void GyroMoveClampsTheTiltAndMovesAFifthOfTheWayEachFrame()
        {
            GameObject go = new GameObject("gyro");
            go.transform.localPosition = new Vector3(1f, 2f, 3f);
            GyroMove gyro = go.AddComponent<GyroMove>();
            gyro.x_speed = gyro.y_speed = 10f;
            gyro.Max_X = 1f;
            gyro.Max_Y = 0.5f;
            // Tilt times speed is (5, -5), clamped to Max_X 1 and Max_Y 0.5, giving a target of
            // (2, 1.5, 3). The first step moves a fifth of the gap: x 1 + 0.2 = 1.2 and y 2 - 0.1
            // = 1.9. The second step gives 1.2 + 0.16 = 1.36 and 1.9 - 0.08 = 1.82.
            InputFeed.SetAcceleration(new Vector3(0.5f, -0.5f, 0f));
            Engine.Step();
            Near(new Vector3(1.2f, 1.9f, 3f), go.transform.localPosition);
            Engine.Step();
            Near(new Vector3(1.36f, 1.82f, 3f), go.transform.localPosition);
        }

        [Fact]
        public void RotateAnimTurnsBySpeedAndByMouseDragUnlessOverUI()
        {
            GameObject camera = new GameObject("camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject model = new GameObject("model");
            Collider collider = model.AddComponent<BoxCollider>();
            RotateAnim rotate = model.AddComponent<RotateAnim>();
            rotate.Speed = new Vector3(0f, 90f, 0f);
            // 90 degrees per second over a 0.5 s step turns the model to 45 degrees.
            Engine.Step(0.5f);
            Assert.Equal(45f, model.transform.eulerAngles.y, 3);

            rotate.IsAuto = false;
            // With auto turning off, a queued hit on the model's collider plus the mouse press
            // grab it. The next frame's Mouse X of -1 then turns it by +90 degrees, from 45 to
            // 135.
            PhysicsFeed.EnqueueHit(collider, Vector3.zero);
            InputFeed.SetMouseButton(0, true);
            Engine.Step();
            InputFeed.SetAxis("Mouse X", -1f);
            Engine.Step();
            Assert.Equal(135f, model.transform.eulerAngles.y, 3);
            // While the touch is over UI, the drag is ignored and the angle stays at 135.
            FairyGUI.Stage.isTouchOnUI = true;
            Engine.Step();
            FairyGUI.Stage.isTouchOnUI = false;
            Assert.Equal(135f, model.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void TriggerPointCallsBackOnlyWhenALayer10BodyChangesSide()
        {
            GameObject door = new GameObject("door");
            // The "enter" child sits 5 units in front of the door along z.
            Child("enter", door).transform.localPosition = new Vector3(0f, 0f, 5f);
            TriggerPoint point = door.AddComponent<TriggerPoint>();
            point.TriggerGameObject = door;
            List<object> sides = new List<object>();
            point.EnterCallBack = (go, isEnter, sender) => sides.Add(isEnter);
            GameObject player = new GameObject("player");
            player.layer = 10;
            Collider body = player.AddComponent<BoxCollider>();
            Collider other = new GameObject("npc").AddComponent<BoxCollider>();

            // The first entry by the layer 10 body reports true, and a repeat from the same side
            // adds nothing.
            PhysicsFeed.TriggerEnter(door, body);
            PhysicsFeed.TriggerEnter(door, body);
            // After the player is turned 180 degrees, the npc is ignored because it is not on
            // layer 10, and the body's next entry reports false.
            player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            PhysicsFeed.TriggerEnter(door, other);
            PhysicsFeed.TriggerEnter(door, body);
            Assert.Equal(new object[] { true, false }, sides);
        }

        [Fact]
        public void BoxRangeCheckListsTheEntitiesInsideAlsoToLua()
        {
            const string main = "Assets/Game/BuildResources/LuaScripts/main.lua";
            const string monster = "Assets/Game/BuildResources/LuaScripts/Monster.lua";
            const string cube = "Assets/Game/BuildResources/Entities/Cube.prefab";
            // GetEnterEntityList comes back as a C# array, so Lua indexes it from 0 to Length - 1
            // and joins the ids with ";".
            Write(main, "function Inside(box) local ids = box:GetEnterEntityList() local s = '' for i = 0, ids.Length - 1 do s = s .. ids[i] .. ';' end return s end\n");
            Write(monster, "function OnInit(data) end\n");
            Write("Assets/Game/BuildResources/PreLoadList.txt", main + "\n" + monster);
            Write(cube, "UnityEngine.BoxCollider\n");
            StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure != null && ClientApp.Procedure.CurrentProcedure is ProcedureLua));
            // EntityLuaData("Monster") ties the entity to the stored Monster.lua script.
            int id = ClientApp.Entity.ShowEntity(cube, "Monster", new EntityLuaData("Monster"));
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(id)));
            Collider body = ClientApp.Entity.GetEntity(id).GetComponent<Collider>();
            BoxRangeCheck box = new GameObject("box").AddComponent<BoxRangeCheck>();
            XLua.LuaFunction inside = ClientApp.Lua.Env.Global.Get<XLua.LuaFunction>("Inside");

            // A duplicate entry and a collider that is not an entity must leave just the one id;
            // the exit then empties the list.
            PhysicsFeed.TriggerEnter(box.gameObject, body);
            PhysicsFeed.TriggerEnter(box.gameObject, body);
            PhysicsFeed.TriggerEnter(box.gameObject, new GameObject("rock").AddComponent<BoxCollider>());
            Assert.Equal(id + ";", inside.Call(box)[0]);
            PhysicsFeed.TriggerExit(box.gameObject, body);
            Assert.Equal("", inside.Call(box)[0]);
        }

        [Fact]
        public void GameObjectWraperFindsByPathThenAmongAllDescendants()
        {
            GameObjectWraper panel = new GameObject("panel").AddComponent<GameObjectWraper>();
            GameObject icon = Child("icon", Child("item", panel.gameObject));
            icon.SetActive(false);
            // Find tries the path first, then searches all descendants by name, including inactive
            // ones; an unknown name gives null.
            Assert.Same(icon, panel.Find("item/icon").gameObject);
            Assert.Same(icon, panel.Find("icon").gameObject);
            Assert.Null(panel.Find("none"));
        }

        [Fact]
        public void GameObjectWraperCloneStaysBesideTheOriginal()
        {
            GameObjectWraper panel = new GameObject("panel").AddComponent<GameObjectWraper>();
            panel.Position = new Vector3(10f, 0f, 0f);
            GameObjectWraper item = Child("item", panel.gameObject).AddComponent<GameObjectWraper>();
            item.LocalPosition = new Vector3(1f, 2f, 3f);
            // The clone keeps the same parent and local position, so its world position is 10 + 1
            // = 11 on x, and the panel now has 2 children.
            GameObjectWraper copy = item.Clone();
            Assert.NotSame(item, copy);
            Assert.Equal("item(Clone)", copy.Name);
            Assert.Same(panel, copy.Parent);
            Near(new Vector3(11f, 2f, 3f), copy.Position);
            Assert.Equal(2, panel.ChildCount);
        }

        [Fact]
        public void GameObjectWraperChangesTheLayerOfItselfOrOfTheWholeTree()
        {
            GameObjectWraper panel = new GameObject("panel").AddComponent<GameObjectWraper>();
            GameObject icon = Child("icon", Child("item", panel.gameObject));
            icon.SetActive(false);
            // false changes only the panel itself; true also reaches the inactive grandchild.
            panel.ChangeLayer(5, false);
            Assert.Equal(0, icon.layer);
            panel.ChangeLayer(8, true);
            Assert.Equal(8, icon.layer);
            // GetLayerName returns the name registered for the panel's current layer, 8.
            Engine.SetLayerName(8, "Hero");
            Assert.Equal("Hero", panel.GetLayerName());
        }

        [Fact]
        public void HexToColorReadsRgbAndRgba()
        {
            // Hex FF, 80 and 40 read as 255, 128 and 64 out of 255. Without an alpha pair, alpha
            // is 1.
            Assert.Equal(new Color(1f, 128f / 255f, 0f, 1f), Game.Runtime.ColorUtility.HexToColor("#FF8000"));
            Assert.Equal(new Color(0f, 0f, 1f, 64f / 255f), Game.Runtime.ColorUtility.HexToColor("#0000FF40"));
        }

        [Fact]
        public void DesignScaleLeavesA2340x1080ScreenAlone()
        {
            Resolution saved = Screen.currentResolution;
            int width = Screen.width, height = Screen.height;
            bool fullScreen = Screen.fullScreen;
            Screen.currentResolution = new Resolution { width = 2340, height = 1080, refreshRate = 60 };
            // The screen is set to 2340x1080 before the boot, and the saved values are restored in
            // finally.
            Screen.SetResolution(2340, 1080, true);
            try
            {
                // 1920x1080 stretched to the screen's aspect is 2340x1080, not smaller than the screen.
                StartScene.Build(Root);
                Engine.Step();
                Assert.NotNull(ClientApp.Base);
                Assert.Equal(2340, Screen.width);
                Assert.Equal(1080, Screen.height);
            }
            finally
            {
                Screen.currentResolution = saved;
                Screen.SetResolution(width, height, fullScreen);
            }
        }
    }
}
