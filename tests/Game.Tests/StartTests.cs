/*
 * Builds the start scene in editor mode and checks that it reaches ProcedureEditorMode with the
 * loading screen's version label set and every listed UI and entity group created.
 */
using Example;
using Game.Runtime;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartReachesEditorModeWithLoadingScreenAndGroups()
        {
            UnityEngine.Application.version = "1.2.3";
            StartScene.Build(Root);
            Assert.True(StepUntil(() => ClientApp.Procedure != null && ClientApp.Procedure.CurrentProcedure is ProcedureEditorMode, 20));
            // Application version 1.2.3 shows as ver.1_2_3, with the dots turned into underscores.
            Assert.Equal("ver.1_2_3", LoadingUILogic.Instance.MainWin.asCom.GetChild("ver").text);
            foreach (string group in new[] { "Package", "UI", "Main", "Box", "WaitBox", "HeadBar", "Border", "Broadcast", "Tips", "Guide", "Cloud" })
            {
                Assert.True(ClientApp.UI.HasUIGroup(group), group);
            }
            foreach (string group in new[] { "ShowActor2", "ShowActor", "Player", "Camera", "Monster", "Equip", "Effect", "UIEffect", "Pet", "TDPet", "TDMonster", "Light", "MainCamera", "loadingModel" })
            {
                Assert.True(ClientApp.Entity.HasEntityGroup(group), group);
            }
        }
    }
}
