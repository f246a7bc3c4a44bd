/*
 * These tests run behaviour-tree tasks end to end. Start writes the Lua scripts, the tree JSON,
 * the asset files and the preload list. It then builds the start scene and steps the engine until
 * the Lua procedure is current. Each test shows entities with Show, attaches a preloaded tree with
 * Run, and steps frames until BehaviorManager no longer lists that tree. Results are read back
 * from tree variables, entity groups, Lua globals and counters that event handlers bump. All
 * helpers work on the static ClientApp state, and the assembly disables test parallelization.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using Example;
using Game.Runtime;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Behaviour trees written as .asset JSON, preloaded like the game does, run on entities shown
    /// through ClientApp.Entity; results are read from tree variables, entities and events.
    /// </summary>
    public class BehaviorTreeTests : GameTest
    {
        private const string Res = "Assets/Game/BuildResources/";
        private const string Unit = Res + "Units/unit.prefab";
        private const string Fx = Res + "Effects/fx.prefab";
        /// <summary>
        /// Listen makes a tree's 'Ping' event store its argument in the Lua global pinged, which
        /// SubTreesAndEvents reads. Change sets Hp to 3 and Name to 'b' through the tree API and
        /// returns Hp read back; BehaviorAssetPoolRestoresVariables expects that result to be 3.
        /// </summary>
        private const string Main = "pinged = nil\n"
            + "function Listen(tree) tree:RegisterOnEvent('Ping', function(o) pinged = o end) end\n"
            + "function Change(tree) tree:SetVariableInt('Hp', 3) tree:SetVariableString('Name', 'b') return tree:GetVariableInt('Hp') end\n";

        /// <summary>A tree file; single quotes stand for double quotes.</summary>
        private static string T(string variables, string root)
        {
            // Example: T("", "{'task':'X'}") gives
            // {"type":"BehaviorDesigner.Runtime.ExternalBehaviorTree","variables":[],"root":{"task":"X"}}.
            // Because every single quote is replaced, no value written through T can contain a
            // literal single quote.
            return ("{'type':'BehaviorDesigner.Runtime.ExternalBehaviorTree','variables':[" + variables + "],'root':" + root + "}").Replace('\'', '"');
        }

        /// <summary>Writes the trees (name, file text pairs) and the assets, then starts the game up to the Lua main.</summary>
        private void Start(params string[] trees)
        {
            // The two Lua scripts head the preload list, and each tree's behaviour path is
            // appended after them. The list is written at the end as one path per line.
            List<string> preload = new List<string> { Res + "LuaScripts/main.lua", Res + "LuaScripts/unit.lua" };
            Write(preload[0], Main);
            // The unit script's OnEvent stores the event name in the global hurt, which
            // SpawningAndHiding uses to see whether a skill result reached the unit.
            Write(preload[1], "function OnInit(d) end\nfunction OnEvent(name, args) _G.hurt = name end\n");
            // trees must come in name and text pairs. With an odd count, the last i + 1 runs past
            // the array and throws.
            for (int i = 0; i < trees.Length; i += 2)
            {
                preload.Add(AssetUtility.GetBehaviorPath(trees[i]));
                Write(preload[preload.Count - 1], trees[i + 1]);
            }
            Write(Unit, "");
            Write(AssetUtility.GetEffectPath("fx_empty"), "");
            Write(Fx, "UnityEngine.ParticleSystem startLifetime=0.5 emissionRate=0");
            Write(AssetUtility.GetPreloadFileListPath(), string.Join("\n", preload));
            StartScene.Build(Root);
            // Entity groups are added only after startup has reached the Lua procedure. Every test
            // shows entities after Start, into these three groups.
            Assert.True(StepUntil(() => ClientApp.Procedure?.CurrentProcedure is ProcedureLua));
            foreach (string group in new[] { "Unit", "Hero", "Effect" })
            {
                ClientApp.Entity.AddEntityGroup(group, 60f, 16, 60f, 0);
            }
        }

        private static int Show(float x, float z, string group = "Unit")
        {
            int id = ClientApp.Entity.ShowEmptyEntity(Unit, group);
            // The position is set on the entity's GameObject, so the show must finish first. Until
            // then GetEntity has nothing to move.
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(id)));
            Go(id).transform.position = new Vector3(x, 0f, z);
            return id;
        }

        private static GameObject Go(int id)
        {
            return ClientApp.Entity.GetEntity(id).gameObject;
        }

        /// <summary>Adds the preloaded tree to the entity, sets variables (name, value pairs) and starts it.</summary>
        private static BehaviorTree Run(int entity, string tree, params object[] variables)
        {
            BehaviorTree bt = Go(entity).AddComponent<BehaviorTree>();
            // Automatic start is turned off so the tree runs only through the EnableBehavior call
            // below, after the external tree and the variables are in place.
            bt.StartWhenEnabled = false;
            bt.ExternalBehavior = (ExternalBehavior)ClientApp.PreLoad.GetAsset(AssetUtility.GetBehaviorPath(tree));
            // variables alternate name and value, for example "T", 5 sets T to 5. Names are cast
            // to string, and an odd count throws on variables[i + 1].
            for (int i = 0; i < variables.Length; i += 2)
            {
                bt.SetVariableValue((string)variables[i], variables[i + 1]);
            }
            bt.EnableBehavior();
            return bt;
        }

        private static bool Running(Behavior bt)
        {
            // A tree counts as running only while BehaviorManager lists it. The tests use its
            // removal as the sign that a tree finished or was disabled.
            return BehaviorManager.instance.BehaviorTrees.Exists(t => t.behavior == bt);
        }

        /// <summary>Starts the tree again and returns the frames it ran.</summary>
        private static int Frames(Behavior bt)
        {
            bt.EnableBehavior();
            int frames = 0;
            // The cap of 300 steps keeps a tree that never ends from hanging the test. Frames then
            // returns 300, which fails every InRange check below. A tree that is already gone
            // after EnableBehavior gives 0.
            while (Running(bt) && frames < 300)
            {
                Engine.Step();
                frames++;
            }
            return frames;
        }

        private static object Var(Behavior bt, string name)
        {
            // GetValue returns the value as an object, so integer asserts compare a boxed int with
            // the expected int.
            return bt.GetVariable(name).GetValue();
        }

        /// <summary>Four comma-separated items.</summary>
        private static string Vars(System.Func<int, string> item)
        {
            // Example: Vars(i => "R" + i) gives "R1,R2,R3,R4".
            return string.Join(",", Enumerable.Range(1, 4).Select(item));
        }

        private static int Count(string group)
        {
            return ClientApp.Entity.GetEntityGroup(group).GetAllEntities().Length;
        }

        [Fact]
        public void SpawningAndHiding()
        {
            Start("Spawn", T("{'name':'List','type':'SharedEntityDataList','value':[{'AssetName':'" + Unit + "','GroupName':'Unit','fn':'unit'},"
                    + "{'AssetName':'" + Unit + "','GroupName':'Unit','fn':'unit'}]},{'name':'Ids','type':'SharedIntList'}",
                    "{'task':'CreateEntity','fields':{'EntityList':{'var':'List'},'returnEntityIDList':{'var':'Ids'}}}"),
                "Fire", T("{'name':'Target','type':'SharedInt'}",
                    "{'task':'Launcher','fields':{'Type':'Child','Parameters':[{'name':'TargetID','value':{'var':'Target'}}]}}"),
                "Child", T("{'name':'TargetID','type':'SharedInt','value':-1}",
                    "{'task':'Sequence','children':[{'task':'HideEntity','fields':{'entityID':{'var':'TargetID'}}},{'task':'LauncherBase','fields':{'IsLauncher':true}}]}"),
                "Mark", T("{'name':'Unit','type':'SharedGameObject'}",
                    "{'task':'Launcher','fields':{'Type':'OnUnit','Parameters':[{'name':'Self','value':{'var':'Unit'}}]}}"),
                "OnUnit", T("{'name':'Self','type':'SharedGameObject'}",
                    "{'task':'PlayTargetEffect','fields':{'selfGameObject':{'var':'Self'},'effectData':{'AssetName':'" + Fx + "','GroupName':'Effect'}}}"),
                "HideSelf", T("", "{'task':'HideEntity','fields':{'HideSelf':true,'DestroyTree':true}}"),
                "Hurt", T("{'name':'T','type':'SharedInt'},{'name':'R','type':'ShareSkillResultList'}",
                    "{'task':'SkillRetultAction','fields':{'tagertEntityID':{'var':'T'},'SkillResultList':{'var':'R'}}}"));
            int hero = Show(0, 0, "Hero");

            BehaviorTree spawn = Run(hero, "Spawn");
            Engine.Step();
            int other = ClientApp.Entity.ShowEmptyEntity(Unit, "Unit");
            Assert.True(StepUntil(() => !Running(spawn)));
            List<int> ids = (List<int>)Var(spawn, "Ids");
            Assert.Equal(2, ids.Count);
            Assert.DoesNotContain(other, ids);
            Assert.All(ids, id => Assert.IsType<Game.Runtime.EntityLogic>(ClientApp.Entity.GetEntity(id).Logic));

            // Hurt targets ids[1]. A result whose pid is ids[0] must leave hurt nil. Once the pid
            // is ids[1], the unit script receives the "Hurt" event.
            BehaviorTree hurt = Run(hero, "Hurt", "T", ids[1]);
            hurt.SetVariableSkillResultList("R", new BaseSkillResult[] { new DamageSkillResult { pid = ids[0] } });
            Frames(hurt);
            Assert.Null(ClientApp.Lua.Env.Global.Get<string>("hurt"));
            hurt.SetVariableSkillResultList("R", new BaseSkillResult[] { new DamageSkillResult { pid = ids[1] } });
            Frames(hurt);
            Assert.Equal("Hurt", ClientApp.Lua.Env.Global.Get<string>("hurt"));

            // Fire launches Child with TargetID set to ids[0]. Child hides that entity, and all
            // effects must be gone afterwards while ids[1] stays shown.
            Run(hero, "Fire", "Target", ids[0]);
            Assert.True(StepUntil(() => !ClientApp.Entity.HasEntity(ids[0])));
            Assert.True(StepUntil(() => Count("Effect") == 0));
            Assert.True(ClientApp.Entity.HasEntity(ids[1]));

            Go(ids[1]).transform.position = new Vector3(3, 0, 0);
            // Mark hands ids[1]'s GameObject to OnUnit. OnUnit plays the fx effect, which must
            // appear at that unit's position (3, 0, 0).
            Run(hero, "Mark", "Unit", Go(ids[1]));
            Assert.True(StepUntil(() => ClientApp.Entity.GetEntityGroup("Effect").GetAllEntities().OfType<UnityGameFramework.Runtime.Entity>()
                .Any(e => e.EntityAssetName == Fx && e.transform.position == new Vector3(3, 0, 0))));

            GameObject self = Go(ids[1]);
            // HideSelf hides the entity running it, and with DestroyTree set its Behavior
            // component must be gone one step after the hide.
            Run(ids[1], "HideSelf");
            Assert.True(StepUntil(() => !ClientApp.Entity.HasEntity(ids[1])));
            Engine.Step();
            Assert.Null(self.GetComponent<Behavior>());

            // Two() builds a fresh list of two fx entries for each SetVariableValue. spawn is
            // started, disabled after one step, then given a new list and run to the end.
            List<EntityData> Two() => new List<EntityData> { new EntityData(Fx, "Unit", "unit"), new EntityData(Fx, "Unit", "unit") };
            spawn.SetVariableValue("List", Two());
            spawn.EnableBehavior();
            Engine.Step();
            spawn.DisableBehavior();
            spawn.SetVariableValue("List", Two());
            Frames(spawn);
            Assert.False(Running(spawn));
            // ids is the list object read after the first Spawn run. A count still at 2 shows that
            // the later runs did not add into that same list.
            Assert.Equal(2, ids.Count);
        }

        [Fact]
        public void Turns()
        {
            Start("Round", T("{'name':'Ids','type':'SharedIntList'},{'name':'Current','type':'SharedInt','value':-1},{'name':'Bout','type':'SharedInt'},{'name':'Delay','type':'SharedFloat'}",
                    "{'task':'Round','fields':{'RoundEntityIDList':{'var':'Ids'},'returnEntityID':{'var':'Current'},'retrunBout':{'var':'Bout'},'MaxBount':2,'DeleyNextRound':{'var':'Delay'}}}"),
                "Pick", T("{'name':'Values','type':'SharedIntList','value':[5,6,7]},{'name':'Idx','type':'SharedInt'},{'name':'G','type':'SharedInt'},"
                    + "{'name':'Groups','type':'SharedIntList','value':[1,2,3]},{'name':'GIdx','type':'SharedInt','value':2}," + Vars(i => "{'name':'R" + i + "','type':'SharedInt'}"),
                    "{'task':'Sequence','children':[" + Vars(i => "{'task':'SelectIntListValue','fields':{'ValueList':{'var':'Values'},'SelectIndex':{'var':'Idx'},"
                    + "'AutoIncrementing':true,'IsLoop':true,'returnValue':{'var':'R" + i + "'}}}")
                    + ",{'task':'SelectBehaviorGroup','fields':{'GroupList':{'var':'Groups'},'SelectIndex':{'var':'GIdx'},'AutoIncrementing':true,'returnGroupID':{'var':'G'}}}]}"));
            int a = Show(0, 0), b = Show(1, 0);

            // Round cycles through Ids and stops after MaxBount 2 bouts. Each RoundCompelte event
            // sent below moves it to the next entity.
            BehaviorTree round = Run(a, "Round", "Ids", new SharedIntList { Value = new List<int> { a, b } });
            List<string> events = new List<string>();
            round.RegisterEvent<object>("RoundStart", o => events.Add("start" + o));
            round.RegisterEvent<object>("BoutCompelte", o => events.Add("bout" + o));
            List<object> turns = new List<object>();
            for (int i = 0; i < 4; i++)
            {
                Engine.Step();
                turns.Add(Var(round, "Current"));
                round.SendEvent<object>("RoundCompelte", null);
            }
            Assert.True(StepUntil(() => !Running(round), 3));
            Assert.Equal(new object[] { a, b, a, b }, turns);
            // The RoundStart argument is recorded per turn as 0, 1, 0, 1, and BoutCompelte reports
            // bouts 1 and 2. The tree must stop within three steps of the fourth completion.
            Assert.Equal(new[] { "start0", "start1", "bout1", "start0", "start1", "bout2" }, events);
            Assert.Equal(2, Var(round, "Bout"));

            // Here Delay is 0.25. The tree is disabled right after its first completion, and 30
            // steps later Bout is still 0 and Current is still a. So the delayed next round does
            // not fire once the tree is disabled.
            BehaviorTree delayed = Run(a, "Round", "Ids", new SharedIntList { Value = new List<int> { a, b } }, "Delay", 0.25f);
            Engine.Step();
            delayed.SendEvent<object>("RoundCompelte", null);
            delayed.DisableBehavior();
            StepUntil(() => false, 30);
            Assert.Equal(0, Var(delayed, "Bout"));
            Assert.Equal(a, Var(delayed, "Current"));

            // Without an Ids list, Round must still finish within three steps.
            BehaviorTree none = Run(b, "Round");
            Assert.True(StepUntil(() => !Running(none), 3));

            BehaviorTree pick = Run(b, "Pick");
            Assert.True(StepUntil(() => !Running(pick), 3));
            // Four looping picks over [5, 6, 7] from index 0 give 5, 6, 7, 5, and Idx ends at 0.
            // SelectBehaviorGroup takes Groups[2] = 3 and leaves GIdx at 0.
            Assert.Equal(new object[] { 5, 6, 7, 5 }, Enumerable.Range(1, 4).Select(i => Var(pick, "R" + i)));
            Assert.Equal(0, Var(pick, "Idx"));
            Assert.Equal(3, Var(pick, "G"));
            Assert.Equal(0, Var(pick, "GIdx"));

            // Idx 2 starts past the end of the two-item list. The picks must still run 5, 6, 5, 6,
            // beginning from the first item.
            BehaviorTree shrunk = Run(b, "Pick", "Values", new SharedIntList { Value = new List<int> { 5, 6 } }, "Idx", 2);
            Assert.True(StepUntil(() => !Running(shrunk), 3));
            Assert.Equal(new object[] { 5, 6, 5, 6 }, Enumerable.Range(1, 4).Select(i => Var(shrunk, "R" + i)));
        }

        [Fact]
        public void Perception()
        {
            Start("Sense", T("{'name':'All','type':'SharedIntList'},{'name':'Heard','type':'SharedIntList'},{'name':'Seen','type':'SharedIntList'},"
                    + "{'name':'Hero','type':'SharedInt'},{'name':'A','type':'SharedInt'},{'name':'B','type':'SharedInt'},{'name':'SeenA','type':'SharedInt','value':-1},"
                    + "{'name':'SeenB','type':'SharedInt','value':-1},{'name':'Far','type':'SharedInt'},{'name':'Near','type':'SharedInt'},{'name':'Self','type':'SharedInt','value':-1}",
                    "{'task':'Sequence','children':["
                    + "{'task':'CanHearEntitys','fields':{'IsGroup':true,'targetGroups':['Unit'],'hearingRadius':6,'returnObjects':{'var':'Heard'}}},"
                    + "{'task':'CanHearEntity','fields':{'targetEntityID':{'var':'A'},'hearingRadius':6}},"
                    + "{'task':'Selector','children':[{'task':'CanSeeEntity','fields':{'TagetEntityID':{'var':'B'},'returnEntityID':{'var':'SeenB'}}},"
                    + "{'task':'CanSeeEntity','fields':{'TagetEntityID':{'var':'A'},'returnEntityID':{'var':'SeenA'}}}]},"
                    + "{'task':'CanSeeEntitys','fields':{'targetGroups':['Unit'],'returnEntityIDList':{'var':'Seen'}}},"
                    + "{'task':'SelectDistance','fields':{'TagetIDList':{'var':'All'},'IsMaxOrMin':true,'returnTagetID':{'var':'Far'}}},"
                    + "{'task':'SelectDistance','fields':{'TagetIDList':{'var':'All'},'IsMaxOrMin':false,'returnTagetID':{'var':'Near'}}},"
                    + "{'task':'CheckValidEntity','fields':{'EntityID':{'var':'A'},'CheckActiveInHierarchy':true}},"
                    + "{'task':'CheckValidEntitys','fields':{'EntityIDList':{'var':'All'}}},"
                    + "{'task':'CheckValidRound','fields':{'EntityID':{'var':'Hero'}}},"
                    + "{'task':'CheckDistancePos','fields':{'pos':[0,0,5],'Distance':5}},"
                    + "{'task':'Selector','children':[{'task':'CheckDistance','fields':{'EntityID':{'var':'A'},'Distance':4.99}},"
                    + "{'task':'Sequence','children':[{'task':'CheckDistance','fields':{'EntityID':{'var':'A'},'Distance':5}},{'task':'GetEntityID','fields':{'returnID':{'var':'Self'}}}]}]}]}"));
            // The hero is at the origin, a is at (0, 0, 5) at distance 5, b is at (10, 0, 0) at
            // distance 10, and c is at (0, 0, -3) at distance 3.
            int hero = Show(0, 0, "Hero"), a = Show(0, 5), b = Show(10, 0), c = Show(0, -3);

            BehaviorTree sense = Run(hero, "Sense", "All", new SharedIntList { Value = new List<int> { a, b, c } }, "Hero", hero, "A", a, "B", b);
            Assert.True(StepUntil(() => !Running(sense), 3));
            // With hearing radius 6, a (5) and c (3) are heard but b (10) is not. Of the Unit
            // group, only a counts as seen.
            Assert.Equal(new[] { a, c }, (List<int>)Var(sense, "Heard"));
            Assert.Equal(new[] { a }, (List<int>)Var(sense, "Seen"));
            Assert.Equal(a, Var(sense, "SeenA"));
            // The first CanSeeEntity, on B, fails, so the Selector falls through to A. SeenB keeps
            // its -1 and SeenA becomes a.
            Assert.Equal(-1, Var(sense, "SeenB"));
            // SelectDistance over All picks b as the farthest (10) and c as the nearest (3).
            Assert.Equal(b, Var(sense, "Far"));
            Assert.Equal(c, Var(sense, "Near"));
            // Self is set only at the end of the sequence. CheckDistance with 4.99 fails on a at
            // exactly 5, and the second branch's limit of 5 passes, so Self equal to hero shows
            // that every earlier check succeeded and that a distance equal to the limit passes.
            Assert.Equal(hero, Var(sense, "Self"));
        }

        [Fact]
        public void Effects()
        {
            string fx = "'effectData':{'AssetName':'" + Fx + "','GroupName':'Effect'}";
            Start("Fan", T("", "{'task':'PlayFannedEffect','fields':{'Count':3,'ViewAngle':1,'distance':10,'MoveSpeed':20,'IsAcross':true,'targetGroups':['Unit']," + fx + "}}"),
                "Ahead", T("", "{'task':'PlayFannedEffect','fields':{'distance':10,'MoveSpeed':20,'targetGroups':['Unit']," + fx + "}}"),
                "Color", T("", "{'task':'PlayColor','fields':{'HexColor':'#FF0000','DeleyTime':0.25,'Value':1}}"),
                "Target", T("{'name':'T','type':'SharedInt'}", "{'task':'PlayTargetEffect','fields':{'TagetEntityID':{'var':'T'},'ChildName':'Head'," + fx + "}}"),
                "Follow", T("{'name':'T','type':'SharedInt'}", "{'task':'PlayFollowEffect','fields':{'TagetEntityID':{'var':'T'},'HitChild':'Head','Duration':20," + fx + "}}"));
            int hero = Show(0, 0, "Hero"), target = Show(0, 5);
            int damage = 0;
            // The target gets an extra tree only so its Damage event can be counted. Each finished
            // effect run below should add exactly one.
            Go(target).AddComponent<BehaviorTree>().RegisterEvent("Damage", () => damage++);

            BehaviorTree fan = Run(hero, "Fan");
            // The fan sends three effects 10 units at speed 20, yet the single target takes one
            // Damage per run. A second run must behave the same and leave no effects behind.
            Assert.InRange(Frames(fan), 25, 60);
            Assert.Equal(1, damage);
            Assert.InRange(Frames(fan), 25, 60);
            Assert.Equal(2, damage);
            Assert.Equal(0, Count("Effect"));

            BehaviorTree color = Run(hero, "Color");
            // PlayColor waits 0.25 seconds, and each of two back-to-back runs must last 14 to 20
            // steps.
            Assert.InRange(Frames(color), 14, 20);
            Assert.InRange(Frames(color), 14, 20);

            Transform head = new GameObject("Head").transform;
            head.SetParent(Go(target).transform, false);
            // Head sits 2 units above the target at (0, 0, 5), so an effect attached to it must be
            // at world (0, 2, 5) with Head as its parent.
            head.localPosition = new Vector3(0, 2, 0);
            BehaviorTree play = Run(hero, "Target", "T", target);
            Transform effect = null;
            Assert.True(StepUntil(() => (effect = ((UnityGameFramework.Runtime.Entity)ClientApp.Entity.GetEntityGroup("Effect").GetAllEntities().FirstOrDefault())?.transform)?.parent == head));
            Assert.Equal(new Vector3(0, 2, 5), effect.position);
            Assert.InRange(Frames(play), 28, 34);
            Assert.Equal(0, Count("Effect"));

            BehaviorTree follow = Run(hero, "Follow", "T", target);
            // The follow effect must end within 15 to 22 steps with one more Damage, taking the
            // count to 3, and remove its effect.
            Assert.InRange(Frames(follow), 15, 22);
            Assert.Equal(3, damage);
            Assert.Equal(0, Count("Effect"));

            // Ahead sets no Count or ViewAngle and still adds one Damage, taking the count to 4.
            Frames(Run(hero, "Ahead"));
            Assert.Equal(4, damage);
        }

        [Fact]
        public void EffectsEndWithTheirTreeAndIgnoreOtherShows()
        {
            string fx = "'effectData':{'AssetName':'" + Fx + "','GroupName':'Effect'}";
            string vars = "{'name':'T','type':'SharedInt'},{'name':'Done','type':'SharedInt','value':-1}";
            string done = ",{'task':'GetEntityID','fields':{'returnID':{'var':'Done'}}}]}";
            Start("Target", T(vars, "{'task':'PlayTargetEffect','fields':{'TagetEntityID':{'var':'T'}," + fx + "}}"),
                "Follow", T(vars, "{'task':'Sequence','children':[{'task':'PlayFollowEffect','fields':{'TagetEntityID':{'var':'T'},'Duration':20," + fx + "}}" + done),
                "Fan", T(vars, "{'task':'Sequence','children':[{'task':'PlayFannedEffect','fields':{'Count':3,'ViewAngle':1,'distance':10,'MoveSpeed':20,'targetGroups':['Unit']," + fx + "}}" + done));
            int hero = Show(0, 0, "Hero"), target = Show(0, 5);
            int damage = 0;
            Go(target).AddComponent<BehaviorTree>().RegisterEvent("Damage", () => damage++);

            BehaviorTree play = Run(hero, "Target", "T", target);
            Engine.Step();
            // The tree is disabled one step after it starts its effect. Ten steps later the Effect
            // group must be empty.
            play.DisableBehavior();
            StepUntil(() => false, 10);
            Assert.Equal(0, Count("Effect"));

            foreach (string tree in new[] { "Follow", "Fan" })
            {
                BehaviorTree bt = Run(hero, tree, "T", target);
                Engine.Step();
                // An asset that was never written is shown while the effect runs. Each tree must
                // still finish, set Done to the hero, and add exactly one Damage, giving 2 in all.
                ClientApp.Entity.ShowEmptyEntity(Res + "Units/missing.prefab", "Unit");
                Frames(bt);
                Assert.Equal(hero, Var(bt, "Done"));
            }
            Assert.Equal(2, damage);
            Assert.Equal(0, Count("Effect"));
        }

        [Fact]
        public void MovementSeekArrives()
        {
            Start("Seek", T("{'name':'T','type':'SharedInt'},{'name':'L','type':'SharedInt'}", "{'task':'Sequence','children':["
                + "{'task':'Seek','fields':{'TargetEntityID':{'var':'T'},'speed':4}},{'task':'LookTarget','fields':{'entityID':{'var':'L'}}}]}"));
            // The target is at (3, 0, 4), 5 units away, so at speed 4 the seek takes about 1.25
            // seconds. look lies 10 units further along +x.
            int hero = Show(0, 0, "Hero"), target = Show(3, 4), look = Show(13, 4);

            BehaviorTree seek = Run(hero, "Seek", "T", target, "L", look);
            Assert.InRange(Frames(seek), 40, 60);
            Assert.True(Vector3.Distance(Go(hero).transform.position, Go(target).transform.position) <= 0.2f);
            // Arrival must leave the hero within 0.2 of the target and stop the NavMeshAgent.
            // After 25 more steps LookTarget must have turned the hero to face +x.
            Assert.True(Go(hero).GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
            StepUntil(() => false, 25);
            Assert.True(Go(hero).transform.forward.x > 0.99f);
        }

        [Fact]
        public void SubTreesAndEvents()
        {
            Start("Parent", T("{'name':'List','type':'SharedBehaviorDataList'},{'name':'Target','type':'SharedInt','value':42},{'name':'Done','type':'SharedInt','value':-1},{'name':'Index','type':'SharedInt'}",
                    "{'task':'Sequence','children':[{'task':'SelectBehavior','fields':{'BehaviorList':{'var':'List'},'SelectIndex':{'var':'Index'},'waitForCompletion':true,'synchronizeVariables':true}},"
                    + "{'task':'GetEntityID','fields':{'returnID':{'var':'Done'}}}]}"),
                "Wait", T("{'name':'Target','type':'SharedInt'}", "{'task':'PlayColor','fields':{'HexColor':'#FFFFFF','DeleyTime':0.25}}"),
                "Send", T("{'name':'T','type':'SharedInt'},{'name':'X','type':'SharedInt','value':7},{'name':'Y','type':'SharedString','value':'up'}",
                    "{'task':'Sequence','children':[{'task':'SendEvent','fields':{'eventName':'Hit','group':2,'entityID':{'var':'T'},'argument1':{'var':'X'},'argument2':{'var':'Y'}}},"
                    + "{'task':'SendEvent','fields':{'eventName':'Ping','group':3,'entityID':{'var':'T'},'argument1':{'var':'X'}}}]}"));
            int hero = Show(0, 0, "Hero"), target = Show(0, 5);

            BehaviorTree parent = Run(hero, "Parent");
            // The list is set after the parent starts. Within five steps the parent must have
            // added a child tree named "Wait" to the same GameObject.
            parent.SetVariableBehaviorDataList("List", new[] { new BehaviorData(ClientApp.PreLoad.GetAsset(AssetUtility.GetBehaviorPath("Wait")), "Wait", 2) });
            StepUntil(() => false, 5);
            Behavior child = Go(hero).GetComponents<Behavior>().Single(t => t.BehaviorName == "Wait");
            Assert.True(Running(parent) && Running(child));
            // The child's Target has no value of its own, so 42 can only come from the parent
            // through synchronizeVariables. The group 2 comes from the BehaviorData entry.
            Assert.Equal(42, Var(child, "Target"));
            Assert.Equal(2, child.Group);
            // With waitForCompletion set, the parent ends only once the child has ended, and only
            // then sets Done.
            Assert.True(StepUntil(() => !Running(parent)));
            Assert.False(Running(child));
            Assert.Equal(hero, Var(parent, "Done"));

            object wait = ClientApp.PreLoad.GetAsset(AssetUtility.GetBehaviorPath("Wait"));
            parent.SetVariableBehaviorDataList("List", new[] { new BehaviorData(wait, "Wait", 2), new BehaviorData(wait, "Again", 2) });
            parent.SetVariableValue("Index", 1);
            Frames(parent);
            // Selecting index 1 adds a second child named "Again", while the earlier "Wait"
            // component remains on the GameObject.
            Assert.Equal(new[] { "Wait", "Again" }, Go(hero).GetComponents<Behavior>().Where(t => t != parent).Select(t => t.BehaviorName));

            List<string> hits = new List<string>();
            // The target gets two trees, in groups 2 and 3. Only the group 3 tree gets the Lua
            // 'Ping' handler.
            foreach (int group in new[] { 2, 3 })
            {
                BehaviorTree tree = Go(target).AddComponent<BehaviorTree>();
                tree.Group = group;
                tree.RegisterEvent<object, object>("Hit", (x, y) => hits.Add(group + ":" + x + "," + y));
                if (group == 3)
                {
                    ClientApp.Lua.Env.Global.Get<XLua.LuaFunction>("Listen").Call(tree);
                }
            }
            BehaviorTree send = Run(hero, "Send", "T", target);
            Assert.True(StepUntil(() => !Running(send), 3));
            // Hit is sent to group 2 with 7 and "up", so the group 3 tree's Hit handler must not
            // run. Ping, sent to group 3 with X, must set pinged to 7.
            Assert.Equal(new[] { "2:7,up" }, hits);
            // The Lua number is converted with Convert.ToInt64 because its boxed C# type is not
            // fixed to int.
            Assert.Equal(7L, System.Convert.ToInt64(ClientApp.Lua.Env.Global.Get<object>("pinged")));
        }

        [Fact]
        public void TreesOfAPausedGroupWaitUntilItIsResumed()
        {
            Start("Act", T("{'name':'gameObject','type':'SharedGameObject'},{'name':'Id','type':'SharedInt','value':-1}", "{'task':'Sequence','children':["
                + "{'task':'PlayColor','fields':{'HexColor':'#FFFFFF','DeleyTime':0.25}},{'task':'GetEntityID','fields':{'targetGameObject':{'var':'gameObject'},'returnID':{'var':'Id'}}}]}"));
            int unit = ClientApp.Entity.ShowEntity(Unit, "Unit", new EntityLuaData("unit"));
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(unit)));
            Behavior bt = ((Game.Runtime.EntityLogic)ClientApp.Entity.GetEntity(unit).Logic).GetOrAddBehavior(0, AssetUtility.GetBehaviorPath("Act"));
            bt.EnableBehavior();
            Engine.Step();
            // The group is paused one step after the tree starts. PlayColor's 0.25-second wait
            // normally ends in 14 to 20 steps, yet after 60 paused steps Id must still be -1.
            ClientApp.Entity.PauseGroupEntitys("Unit", true);
            StepUntil(() => false, 60);
            Assert.Equal(-1, Var(bt, "Id"));
            ClientApp.Entity.PauseGroupEntitys("Unit", false);
            // After the group resumes, the tree must finish. GetEntityID on the tree's own
            // gameObject variable then yields the unit's id.
            Assert.True(StepUntil(() => !Running(bt)));
            Assert.Equal(unit, Var(bt, "Id"));
        }

        [Fact]
        public void BehaviorAssetPoolRestoresVariables()
        {
            string key = AssetUtility.GetBehaviorPath("Pool");
            Start("Pool", T("{'name':'Hp','type':'SharedInt','value':10},{'name':'Name','type':'SharedString','value':'a'}", "{'task':'Sequence','children':[]}"));
            // An asset key that was never preloaded gives null.
            Assert.Null(ClientApp.BehaviorAsset.GetAsset("missing"));

            int unit = ClientApp.Entity.ShowEntity(Unit, "Unit", new EntityLuaData("unit"));
            Assert.True(StepUntil(() => ClientApp.Entity.HasEntity(unit)));
            BehaviorTree bt = (BehaviorTree)((Game.Runtime.EntityLogic)ClientApp.Entity.GetEntity(unit).Logic).GetOrAddBehavior(0, key);
            GameObject item = bt.gameObject;
            // Change, called from Lua, returns the Hp it just set (3) and sets Name to "b" on the
            // pooled tree.
            Assert.Equal(3L, System.Convert.ToInt64(ClientApp.Lua.Env.Global.Get<XLua.LuaFunction>("Change").Call(bt)[0]));
            Assert.Equal("b", Var(bt, "Name"));
            ClientApp.Entity.HideEntity(unit);
            Assert.False(item.activeSelf);

            // After the hide, the next GetAsset must hand back the same GameObject, active again,
            // with Hp and Name restored to the file values 10 and "a". A further GetAsset must
            // then return a different object.
            Assert.Same(item, ClientApp.BehaviorAsset.GetAsset(key));
            Assert.True(item.activeSelf);
            Assert.Equal(10, bt.GetVariableInt("Hp"));
            Assert.Equal("a", Var(bt, "Name"));
            Assert.NotSame(item, ClientApp.BehaviorAsset.GetAsset(key));
        }
    }
}
