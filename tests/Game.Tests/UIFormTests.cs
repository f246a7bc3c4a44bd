/*
 * Opens UI forms from Lua and checks their lifecycle hooks, variable injection, escape handling,
 * back navigation and FairyGUI input. The constructor writes a main.lua that defines a global
 * events list, a log function and an Open wrapper, then waits for the Lua procedure. Form writes
 * the prefab, the package XML and the Lua script for each test form. Hooks call log, and Events
 * returns and clears what was logged, so each assertion sees only the events since the previous
 * call. Dispose closes any open forms before the base cleanup.
 */
using System.Text;
using FairyGUI;
using Game.Runtime;
using UnityEngine;
using UnityEngine.StandIn;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    public class UIFormTests : GameTest
    {
        /// <summary>
        /// Each hook logs the form's name, the hook and its arguments. OnDepthChanged writes group
        /// depth and form depth as g.d, and OnUpdate logs only its first call, through the updated
        /// flag.
        /// </summary>
        private const string Hooks = "function OnInitVariable(d) log(name, 'initvar', d) end\nfunction OnInit(d) log(name, 'init', d) end\n"
            + "function OnOpen(d) log(name, 'open', d) end\nfunction OnClose() log(name, 'close') end\nfunction OnCover() log(name, 'cover') end\n"
            + "function OnReveal() log(name, 'reveal') end\nfunction OnPause() log(name, 'pause') end\nfunction OnResume() log(name, 'resume') end\n"
            + "function OnRefocus() log(name, 'refocus') end\nfunction OnDepthChanged(g, d) log(name, 'depth', g .. '.' .. d) end\n"
            + "function OnUpdate() if not updated then updated = true log(name, 'update') end end\n";

        public UIFormTests()
        {
            // Open wraps the name and data in UILuaData and returns the serial id that OpenUI
            // gives back.
            Write("Assets/Game/BuildResources/LuaScripts/main.lua", "events = {}\nfunction log(...) events[#events + 1] = table.concat({...}, ' ') end\n"
                + "UI = CS.Game.Runtime.UIExtension\nfunction Open(n, g, d) return UI.OpenUI(CS.Game.Runtime.ClientApp.UI, n, g, CS.Game.Runtime.UILuaData(n, d)) end\n");
            Write("Assets/Game/BuildResources/PreLoadList.txt", "Assets/Game/BuildResources/LuaScripts/main.lua");
            Example.StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure != null && ClientApp.Procedure.CurrentProcedure is ProcedureLua));
        }

        public override void Dispose()
        {
            // The escape stacks are static: close what is open so the next test starts empty.
            foreach (UIForm form in ClientApp.UI != null ? ClientApp.UI.GetAllLoadedUIForms() : new UIForm[0])
            {
                ClientApp.UI.CloseUIForm(form.SerialId);
            }
            base.Dispose();
        }

        /// <summary>A form prefab with its package (children of Main) and its Lua script (name = the form's name).</summary>
        private void Form(string name, string script = "", string main = "", string logic = "Game.Runtime.UILogic")
        {
            // The prefab text names the package path and, on its second line, the logic type. The
            // package's Main component holds the given children, and the Lua script begins by
            // setting name, which the hooks log.
            Write("Assets/Game/BuildResources/UI/" + name + ".prefab", "Game.Runtime.UIAssets PackagePath=UI/" + name + "\n" + logic + "\n");
            Write("Assets/Resources/UI/" + name + ".xml", "<package name=\"" + name + "\"><component name=\"Main\" width=\"100\" height=\"100\">" + main + "</component></package>");
            ClientApp.Lua.AddScripts(AssetUtility.GetLuaScriptsPath(name), Encoding.UTF8.GetBytes("name = '" + name + "'\n" + script));
        }

        private static T Lua<T>(string expression)
        {
            // Assigning to the global result and reading it back through Global.Get converts the
            // value to T.
            ClientApp.Lua.Env.DoString("result = " + expression);
            return ClientApp.Lua.Env.Global.Get<T>("result");
        }

        private static string Events()
        {
            // Clearing events after reading means the next call returns only later entries.
            string events = Lua<string>("table.concat(events, ', ')");
            ClientApp.Lua.Env.DoString("events = {}");
            return events;
        }

        private static int Open(string name, string group, string data = null)
        {
            // Null data is passed as Lua nil, and the wait ends once the form has finished
            // loading.
            int id = Lua<int>("Open('" + name + "', '" + group + "', " + (data == null ? "nil" : "'" + data + "'") + ")");
            StepUntil(() => !ClientApp.UI.IsLoadingUIForm(id));
            return id;
        }

        private static void Escape()
        {
            // Key down and key up are sent in separate steps, so the press and the release each
            // fall on a frame of their own.
            InputFeed.SetKeyDown(KeyCode.Escape);
            Engine.Step();
            InputFeed.SetKeyUp(KeyCode.Escape);
            Engine.Step();
        }

        [Fact]
        public void FormOpenedFromLuaRunsItsHooksInOrderAndIsReused()
        {
            Form("Shop", Hooks);
            Form("Bag", Hooks);
            int shop = Open("Shop", "UI", "a");
            Engine.Step();
            // Order on first open: initvar, init, open, then depth 50.1 (group 50, form depth 1),
            // resume and reveal, with update on the next step.
            Assert.Equal("Shop initvar a, Shop init a, Shop open a, Shop depth 50.1, Shop resume, Shop reveal, Shop update", Events());
            Assert.Equal("Shop", ClientApp.UI.GetUIForm(shop).gameObject.name);

            int bag = Open("Bag", "UI", "b");
            // Bag takes depth 2 and covers Shop, which is told its depth again before its cover.
            Assert.Equal("Bag initvar b, Bag init b, Bag open b, Bag depth 50.2, Bag resume, Bag reveal, Shop depth 50.1, Shop cover, Bag update", Events());
            // Opening Shop again returns the same serial id, moves Shop to depth 2 above Bag, and
            // calls refocus instead of init and open.
            Assert.Equal(shop, Open("Shop", "UI", "c"));
            Assert.Equal("Shop depth 50.2, Shop reveal, Bag depth 50.1, Bag cover, Shop refocus", Events());

            ClientApp.UI.CloseUIForm(shop);
            // Closing covers and pauses Shop before close, and Bag, now on top, is revealed at
            // depth 1.
            Assert.Equal("Shop cover, Shop pause, Shop close, Bag depth 50.1, Bag reveal", Events());
            int again = Open("Shop", "UI", "d");
            // A closed form that is opened again gets a new serial id, and its events begin with
            // open d, because initvar and init do not run again.
            Assert.NotEqual(shop, again);
            Assert.StartsWith("Shop open d, ", Events());
            // The group lists its forms top first, with the new Shop above Bag.
            Assert.Equal(new[] { again, bag }, System.Array.ConvertAll(ClientApp.UI.GetUIGroup("UI").GetAllUIForms(), f => f.SerialId));
        }

        [Fact]
        public void InjectionAndAutoInjectionSetTheLuaVariables()
        {
            Write("Assets/Game/BuildResources/Effects/Fire.prefab", "UnityEngine.Animator\n");
            // OnInit turns on auto injection and injects the window Main as win, with its child
            // top.icon as icon. Auto injection fills mx_title and the nested mx_level without
            // their being listed.
            Form("Hero", "function OnInit()\n self:SetAutoInjectionVariable(true)\n"
                + " self:InjectionVariable({ { WindowName = 'win', ComponentName = 'Main', injections = { { VariableName = 'icon', ComponentName = 'top.icon' } } } })\n self:GetOrCreateWindow('Main')\n _G.seen = { win = win, icon = icon, title = mx_title, level = mx_level }\nend\n"
                + "function OnAttachEntity(graph, entity) log('attached', graph.name, entity.gameObject.name) end\n",
                "<component name=\"top\"><loader name=\"icon\"/><text name=\"mx_level\"/></component><text name=\"mx_title\"/><graph name=\"ef_Fire\"/>");
            Open("Hero", "UI");
            GComponent win = Lua<GComponent>("seen.win");
            // GetOrCreateWindow puts the window directly under GRoot.
            Assert.Same(GRoot.inst, win.parent);
            Assert.Same(win.GetChild("top").asCom.GetChild("icon"), Lua<GObject>("seen.icon"));
            Assert.Equal("mx_title", Lua<GObject>("seen.title").name);
            Assert.Equal("mx_level", Lua<GObject>("seen.level").name);
            // The ef_Fire graph gets an instance of Fire.prefab, and OnAttachEntity reports it on
            // a later step, so the test steps until events fills.
            Assert.True(StepUntil(() => Lua<int>("#events") > 0));
            Assert.Equal("attached ef_Fire Fire(Clone)", Events());
            // The graph's display object is a GoWrapper around the instantiated effect.
            Assert.Equal("Fire(Clone)", ((GoWrapper)win.GetChild("ef_Fire").displayObject).wrapTarget.name);
        }

        [Fact]
        public void EscapeClosesTheTopBoxFormFirstAndNothingWhileAGuideIsOpen()
        {
            // Shop has the _CloseUIButton in its window, Tip handles OnEscape, and Guide is an
            // empty form in the Guide group.
            Form("Shop", "function OnOpen() self:InjectionVariable({}) self:GetOrCreateWindow('Main') end\n", "<button name=\"_CloseUIButton\"/>");
            Form("Tip", "function OnEscape() log('escape Tip') end\n");
            Form("Guide");
            int shop = Open("Shop", "UI");
            int tip = Open("Tip", "Box");
            int guide = Open("Guide", "Guide");
            // While the Guide form is open, escape closes nothing.
            Escape();
            Assert.True(ClientApp.UI.HasUIForm(tip));
            ClientApp.UI.CloseUIForm(guide);
            // With the guide gone, escape goes first to Tip in the Box group: its OnEscape runs
            // and Tip closes, while Shop stays open.
            Escape();
            Assert.Equal("escape Tip", Events());
            Assert.False(ClientApp.UI.HasUIForm(tip));
            Assert.True(ClientApp.UI.HasUIForm(shop));
            // The next escape closes Shop.
            Escape();
            Assert.False(ClientApp.UI.HasUIForm(shop));

            // After Shop reopens, a click on m_CloseBttun, the logic's close button, closes the
            // form.
            shop = Open("Shop", "UI");
            ((UILogic)ClientApp.UI.GetUIForm(shop).Logic).m_CloseBttun.asButton.onClick.Call();
            Assert.False(ClientApp.UI.HasUIForm(shop));
        }

        [Fact]
        public void ReopenedFormShowsItsCachedWindowAgain()
        {
            Form("Shop", "function OnOpen() self:InjectionVariable({}) _G.win = self:GetOrCreateWindow('Main') end\n");
            int shop = Open("Shop", "UI");
            GObject win = Lua<GObject>("win");
            ClientApp.UI.CloseUIForm(shop);
            // Closing hides the window rather than dropping it; the reopened form returns the same
            // object and shows it again.
            Assert.False(win.visible);
            Open("Shop", "UI");
            Assert.Same(win, Lua<GObject>("win"));
            Assert.True(win.visible);
        }

        [Fact]
        public void BackUIReopensThePreviousFormWithItsData()
        {
            // Shop's next event swaps to Bag with data b, and Bag's back event stores what BackUI
            // returns.
            Form("Shop", Hooks + "function OnEvent(e) if e == 'next' then self:ChangeUI('Bag', 'UI', CS.Game.Runtime.UILuaData('Bag', 'b')) end end\n");
            Form("Bag", "function OnEvent(e) if e == 'back' then _G.backId = self:BackUI() end end\n");
            int shop = Open("Shop", "UI", "a");
            ((UILogic)ClientApp.UI.GetUIForm(shop).Logic).FireEvent("next", null);
            // ChangeUI closes Shop and opens Bag, so the wait ends when Bag is the single loaded
            // form.
            StepUntil(() => ClientApp.UI.GetAllLoadedUIForms().Length == 1 && !ClientApp.UI.HasUIForm(shop));
            // Discards the events of the swap.
            Events();
            ((UILogic)ClientApp.UI.GetAllLoadedUIForms()[0].Logic).FireEvent("back", null);
            StepUntil(() => ClientApp.UI.GetAllLoadedUIForms().Length == 1);
            UIForm back = ClientApp.UI.GetAllLoadedUIForms()[0];
            // BackUI reopens Shop, returns its serial id and passes the data a that Shop was first
            // opened with.
            Assert.Equal(AssetUtility.GetUIPath("Shop"), back.UIFormAssetName);
            Assert.Equal(back.SerialId, Lua<int>("backId"));
            Assert.StartsWith("Shop open a", Events());
        }

        [Fact]
        public void CloseAllUIKeepsPackageForms()
        {
            Form("Common", logic: "Game.Runtime.UIPackageLogic");
            Form("Shop");
            Form("Tip");
            // Common is opened in the Package group directly through OpenUIForm, without the Lua
            // wrapper.
            int common = ClientApp.UI.OpenUIForm(AssetUtility.GetUIPath("Common"), "Package", null);
            Open("Shop", "UI");
            Open("Tip", "Box");
            StepUntil(() => ClientApp.UI.HasUIForm(common));
            ClientApp.UI.CloseAllUI();
            // CloseAllUI closes Shop and Tip but leaves the form with UIPackageLogic loaded.
            Assert.Equal(new[] { common }, System.Array.ConvertAll(ClientApp.UI.GetAllLoadedUIForms(), f => f.SerialId));
        }

        [Fact]
        public void LuaClickHandlerGetsTheContextWithItsSender()
        {
            Form("Confirm", "function OnOpen() self:InjectionVariable({}) _G.ok = self:GetOrCreateWindow('Main'):GetChild('ok')\n"
                + " ok.onClick:Add(function(context) log('click', context.sender.name) end) end\n", "<button name=\"ok\"/>");
            Open("Confirm", "UI");
            // Calling onClick directly fires the Lua handler, whose context.sender is the button
            // itself.
            Lua<GObject>("ok").onClick.Call();
            Assert.Equal("click ok", Events());
        }

        [Fact]
        public void DebugPanelOpenedThroughUINativeIsShown()
        {
            // The debug prefab uses the Loading package with DebugUILogic and sits under
            // Resources, where UINative loads it by name.
            Write("Assets/Resources/debug.prefab", "Game.Runtime.UIAssets PackagePath=UI/Loading\nGame.Runtime.DebugUILogic\n");
            ClientApp.UINative.OpenUIForm("debug");
            Engine.Step();
            Assert.True(ClientApp.UINative.GetComponentInChildren<DebugUILogic>().MainWin.visible);
        }

        [Fact]
        public void DragDeliversItsDataToTheOnDropListenerAndTweenMoveCallsBack()
        {
            GComponent target = new GComponent();
            target.SetSize(200, 200);
            GRoot.inst.AddChild(target);
            GGraph slot = new GGraph();
            slot.SetSize(50, 50);
            target.AddChild(slot);
            object dropped = null;
            target.onDrop.Add(context => dropped = context.data);
            // The touch begins at 10,10 inside the 200 by 200 target, and StartDrag carries the
            // data sword.
            Stage.inst.SimulateTouchBegin(new Vector2(10, 10));
            GoWrapperDragDrop.inst.StartDrag(new GoWrapper(new GameObject("item")), "sword", 0);
            Assert.True(GoWrapperDragDrop.inst.dragging);
            Stage.inst.SimulateTouchMove(new Vector2(30, 40));
            // Ending the touch over the target raises onDrop with the drag data and ends the drag.
            Stage.inst.SimulateTouchEnd();
            Assert.Equal("sword", dropped);
            Assert.False(GoWrapperDragDrop.inst.dragging);

            bool done = false;
            // TweenMove moves the slot over 0.5 s and calls back when done, with the slot at the
            // end point.
            slot.TweenMove(new Vector2(100, 60), 0.5f, () => done = true);
            Assert.True(StepUntil(() => done, 60));
            Assert.Equal(new Vector2(100, 60), slot.xy);
        }
    }
}
