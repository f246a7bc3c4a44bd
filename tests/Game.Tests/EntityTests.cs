/*
 * Runs the entity system end to end on a stepped engine. Each test writes Lua scripts and prefab
 * files into its own asset root, builds the start scene and steps frames until the procedure
 * reaches ProcedureLua. It then shows entities from Lua or C# and checks several things: hook
 * order recorded in the Lua global log, pooling and restoring on hide, attached effects, group
 * hiding, a failed load, a timed fade and click routing. Each test calls Start first, because
 * ShowHero and Lua use the Lua environment that Start brings up.
 */
using Example;
using Game.Runtime;
using UnityEngine;
using UnityEngine.StandIn;
using UnityGameFramework.Runtime;
using Xunit;
using EntityLogic = Game.Runtime.EntityLogic;

namespace Game.Tests
{
    public class EntityTests : GameTest
    {
        private const string Scripts = "Assets/Game/BuildResources/LuaScripts/";
        private const string Hero = "Assets/Game/BuildResources/Actors/Hero.prefab";
        private const string Fire = "Assets/Game/BuildResources/Effects/Fire.prefab";
        /// <summary>
        /// Each hook appends to the global log so tests can check call order. OnInit also adds a
        /// child named Hand, which the effect tests attach to. OnUpdate counts calls under a named
        /// key rather than appending, so table.concat of the log never contains per-frame entries.
        /// </summary>
        private const string HeroScript =
            "function OnInit(d) table.insert(log, 'init ' .. d)\n" +
            "  CS.UnityEngine.GameObject('Hand').transform:SetParent(self.transform) end\n" +
            "function OnShow(d) table.insert(log, 'show ' .. d) end\n" +
            "function OnHide() table.insert(log, 'hide') end\n" +
            "function OnUpdate(e, r) log.updates = (log.updates or 0) + 1 end\n" +
            "function OnEvent(name, arg) return name .. arg, 'second' end\n" +
            "function OnClick(name) table.insert(log, 'click ' .. name) end\n";

        /// <summary>Reaches the Lua main with the hero script preloaded and the hero prefab in place.</summary>
        private void Start(string heroPrefab = "")
        {
            // main.lua only creates an empty log, so each test's record starts clean.
            Write(Scripts + "main.lua", "log = {}\n");
            Write(Scripts + "hero.lua", HeroScript);
            // The hero prefab text comes from the caller; the fade test passes a
            // SkinnedMeshRenderer type name, and the other tests leave it empty.
            Write(Hero, heroPrefab);
            Write(Fire, "");
            // Both script paths are listed one per line, so hero.lua is preloaded alongside
            // main.lua.
            Write("Assets/Game/BuildResources/PreLoadList.txt", Scripts + "main.lua\n" + Scripts + "hero.lua");
            StartScene.Build(Root);
            // StepUntil gives up after 200 frames; the ?. keeps the check false instead of
            // throwing while no procedure exists yet.
            Assert.True(StepUntil(() => ClientApp.Procedure?.CurrentProcedure is ProcedureLua));
        }

        private static object Lua(string chunk)
        {
            // Only the chunk's first return value is kept, as an object, so callers convert
            // numbers with Convert.ToInt32.
            return ClientApp.Lua.Env.DoString(chunk)[0];
        }

        private static int ShowHero(string data)
        {
            // The hero is shown through the Lua-exposed EntityExtension in the Player group, with
            // data reaching the hooks as d. Because data is spliced into a Lua string literal, it
            // must not contain a quote.
            int id = System.Convert.ToInt32(Lua("local R = CS.Game.Runtime\nreturn R.EntityExtension.ShowEntity(R.ClientApp.Entity, '" +
                Hero + "', 'Player', R.EntityLuaData('hero', '" + data + "'))"));
            // Showing is asynchronous and the id comes back before the entity exists, so this
            // waits for HasEntity.
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(id)));
            return id;
        }

        private static EntityLogic Logic(int id)
        {
            // The cast only holds for entities shown with a Lua logic, such as the hero.
            return (EntityLogic)ClientApp.Entity.GetEntity(id).Logic;
        }

        private static void Steps(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }

        [Fact]
        public void LuaEntityRunsItsHooksAndIsPooledAndRestoredOnHide()
        {
            Start();
            int id = ShowHero("a");
            Entity entity = ClientApp.Entity.GetEntity(id);
            // Ids returned by this show path are negative.
            Assert.True(id < 0);
            Assert.Equal(Hero, entity.EntityAssetName);
            Assert.Equal(entity.gameObject, entity.Handle);
            Engine.Step();
            Assert.True(System.Convert.ToInt32(Lua("return log.updates")) > 0);
            // Layer 9 gets a name so ChangeLayer has a target.
            Engine.SetLayerName(9, "Effect");
            entity.gameObject.ChangeLayer("Effect");
            // Scale and rotation are moved off identity so the checks after hide can see them
            // restored.
            entity.transform.localScale = new Vector3(2f, 2f, 2f);
            entity.transform.Rotate(0f, 90f, 0f);

            ClientApp.Entity.HideEntity(id);
            Assert.False(ClientApp.Entity.HasEntity(id));
            Assert.False(entity.gameObject.activeSelf);
            // Hand is expected back on layer 0, so hiding resets layers down the hierarchy, not
            // just on the root.
            Assert.Equal(0, entity.transform.Find("Hand").gameObject.layer);
            Assert.Equal(Vector3.one, entity.transform.localScale);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, entity.transform.rotation), 3);

            int again = ShowHero("b");
            // The second show returns the same Entity object, which proves it was pooled. The log
            // shows init ran once while show ran for each data value.
            Assert.Same(entity, ClientApp.Entity.GetEntity(again));
            Assert.True(entity.gameObject.activeSelf);
            Assert.Equal("init a,show a,hide,show b", Lua("return table.concat(log, ',')"));
            // FireEvent returns OnEvent's first value: "hit" .. 1 gives "hit1", and 'second' is
            // dropped.
            Assert.Equal("hit1", Logic(again).FireEvent("hit", 1));
        }

        [Fact]
        public void EffectAttachesUnderTheNamedChild()
        {
            Start();
            int id = ShowHero("a");
            Transform hand = ClientApp.Entity.GetEntity(id).transform.Find("Hand");
            // Hand is moved off origin so the next check proves the effect sits at zero relative
            // to Hand, not to the hero.
            hand.localPosition = new Vector3(1f, 2f, 3f);
            int effect = Logic(id).AttachEntity(Fire, "Effect", "Hand");
            // Attaching loads asynchronously, so this waits for both existence and parenting.
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(effect) && ClientApp.Entity.GetEntity(effect).transform.parent == hand));
            Assert.Equal(Vector3.zero, ClientApp.Entity.GetEntity(effect).transform.localPosition);

            ClientApp.Entity.HideEntity(id);
            // Hiding the owner removes its attached effect within the same call.
            Assert.False(ClientApp.Entity.HasEntity(effect));
        }

        [Fact]
        public void EffectStillLoadingIsHiddenWithItsEntity()
        {
            Start();
            int id = ShowHero("a");
            // A Monster entity with DefaultEntityLogic shows the same rule holds for non-Lua
            // owners.
            int holder = ClientApp.Entity.ShowEmptyEntity(Fire, "Monster");
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(holder)));
            int effect = Logic(id).AttachEntity(Fire, "Effect", "Hand");
            int other = ((DefaultEntityLogic)ClientApp.Entity.GetEntity(holder).Logic).AttachEntity(Fire, "Effect", "Hand");
            // Both owners are hidden while their effects may still be loading.
            ClientApp.Entity.HideEntity(id);
            ClientApp.Entity.HideEntity(holder);
            Assert.True(StepUntil(() => !ClientApp.Entity.IsLoadingEntity(effect) && !ClientApp.Entity.IsLoadingEntity(other)));
            // After loading ends, two extra frames pass before checking that neither effect was
            // kept.
            Steps(2);
            Assert.False(ClientApp.Entity.HasEntity(effect));
            Assert.False(ClientApp.Entity.HasEntity(other));
        }

        [Fact]
        public void HideGroupEntitysHidesTheGroupAndAMissingAssetFails()
        {
            Start();
            int first = ClientApp.Entity.ShowEmptyEntity(Fire, "Monster");
            int second = ClientApp.Entity.ShowEmptyEntity(Fire, "Monster");
            int missing = ClientApp.Entity.ShowEmptyEntity("Assets/Game/BuildResources/Effects/None.prefab", "Effect");
            int canceled = ClientApp.Entity.ShowEmptyEntity(Fire, "Monster");
            // canceled is hidden before it loads, so it must never count toward the group or exist
            // later.
            ClientApp.Entity.SafeHideEntity(canceled);
            int failed = 0;
            // failed stays 0 until the failure event arrives, which the wait below relies on.
            ClientApp.Event.Subscribe(ShowEntityFailureEventArgs.EventId, (s, e) => failed = ((ShowEntityFailureEventArgs)e).EntityId);
            // Two is the expected group size because canceled is excluded.
            Assert.True(StepUntil(() => ClientApp.Entity.GetGroupEntitys("Monster").Length == 2 && failed != 0));
            Assert.Equal(missing, failed);
            Assert.False(ClientApp.Entity.IsLoadingEntity(missing) || ClientApp.Entity.HasEntity(canceled));

            ClientApp.Entity.HideGroupEntitys("Monster");
            Assert.Empty(ClientApp.Entity.GetGroupEntitys("Monster"));
            Assert.False(ClientApp.Entity.HasEntity(first) || ClientApp.Entity.HasEntity(second));
        }

        [Fact]
        public void FadeAwayDeactivatesAfterTwoSecondsUnlessReset()
        {
            Start("UnityEngine.SkinnedMeshRenderer");
            int id = ShowHero("a");
            GameObject hero = ClientApp.Entity.GetEntity(id).gameObject;
            Renderer renderer = hero.GetComponent<SkinnedMeshRenderer>();
            // The material starts _BurnAmount at 0, giving the fade a baseline.
            renderer.sharedMaterial = new Material((Shader)null);
            renderer.sharedMaterial.SetFloat("_BurnAmount", 0f);
            MaterialPropertyBlock block = new MaterialPropertyBlock();

            Logic(id).PlayFadeAway();
            Steps(60);
            renderer.GetPropertyBlock(block);
            // After 60 frames the burn amount is partway, between 0.1 and 0.9.
            Assert.InRange(block.GetFloat("_BurnAmount"), 0.1f, 0.9f);
            // Resetting sets the value back to 0 at once, and the 120 frames that follow leave the
            // hero active, so a reset also cancels the pending deactivation.
            Logic(id).ResetFadeAway();
            renderer.GetPropertyBlock(block);
            Assert.Equal(0f, block.GetFloat("_BurnAmount"));
            Steps(120);
            Assert.True(hero.activeSelf);

            Logic(id).PlayFadeAway();
            // On replay the hero is still active after 114 frames and inactive by 126, so the
            // switch falls in between.
            Steps(114);
            Assert.True(hero.activeSelf);
            Steps(12);
            Assert.False(hero.activeSelf);
        }

        [Fact]
        public void FedClickReachesLuaOnClick()
        {
            Start();
            ShowHero("a");
            GameObject camera = new GameObject("Camera");
            camera.AddComponent<Camera>();
            camera.tag = "MainCamera";
            GameObject target = new GameObject("Door");
            target.layer = 10;
            Collider collider = target.AddComponent<BoxCollider>();
            FairyGUI.Stage.isTouchOnUI = false;
            InputFeed.SetMousePosition(new Vector3(100f, 100f, 0f));
            InputFeed.SetMouseButton(0, true);
            PhysicsFeed.EnqueueHit(collider, new Vector3(0f, 0f, 5f));
            Engine.Step();
            // The release lands 4 pixels from the press with another queued hit; the expected log
            // shows this still counts as a click on Door.
            InputFeed.SetMousePosition(new Vector3(104f, 100f, 0f));
            InputFeed.SetMouseButton(0, false);
            PhysicsFeed.EnqueueHit(collider, new Vector3(0f, 0f, 5f));
            Engine.Step();
            // The log has no hide entry because the hero stays shown throughout.
            Assert.Equal("init a,show a,click Door", Lua("return table.concat(log, ',')"));
        }
    }
}
