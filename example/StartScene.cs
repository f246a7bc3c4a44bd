// The host's part: builds the start scene (Assets/Game/Start.unity) the way the Unity scene holds it.
using System;
using System.IO;
using System.Reflection;
using Game.Runtime;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.StandIn;
using UnityGameFramework.Runtime;

namespace Example
{
    public static class StartScene
    {
        /// <summary>The procedures of src/; ProcedureLaunch is the scene's entrance.</summary>
        public static readonly string[] Procedures =
        {
            "Game.Runtime.ProcedureLaunch", "Game.Runtime.ProcedureEditorMode", "Game.Runtime.ProcedurePackageMode",
            "Game.Runtime.ProcedureUpdatableMode", "Game.Runtime.ProcedurePreLoad", "Game.Runtime.ProcedurePCLua",
            "Game.Runtime.ProcedureLua",
        };

        /// <summary>
        /// Sets the host's settings for assetRoot (the folder holding Assets/) and the resource modes, and builds the scene's
        /// objects; the engine loop (Engine.Step / Engine.Run) then starts the game.
        /// </summary>
        public static GameObject Build(string assetRoot, string entrance = "Game.Runtime.ProcedureLaunch", bool editorResourceMode = true,
            ResourceMode resourceMode = ResourceMode.Package)
        {
            // Resolved against the current directory at this call, so a later change of directory
            // does not move the asset root.
            Engine.AssetRoot = Path.GetFullPath(assetRoot);
            // Set before any component exists, so code that reads the platform while the scene
            // wakes sees this value.
            Application.platform = RuntimePlatform.WindowsEditor;

            GameObject root = new GameObject("GameFramework");
            // Components added to an inactive object do not wake yet, so every setting below is in
            // place before any of them runs its startup code.
            root.SetActive(false);
            BaseComponent baseComponent = root.AddComponent<BaseComponent>();
            baseComponent.EditorResourceMode = editorResourceMode;
            // Assigned before activation so the base component finds the helper type name when it
            // wakes.
            baseComponent.LogHelperTypeName = "Game.Runtime.LogHelper";
            root.AddComponent<EventComponent>();
            root.AddComponent<FsmComponent>();
            ProcedureComponent procedure = root.AddComponent<ProcedureComponent>();
            procedure.AvailableProcedureTypeNames = Procedures;
            // The default entrance is the first name in Procedures.
            procedure.EntranceProcedureTypeName = entrance;
            root.AddComponent<ResourceComponent>().ResourceMode = resourceMode;
            root.AddComponent<EntityComponent>();
            root.AddComponent<UIComponent>();
            root.AddComponent<SoundComponent>();
            root.AddComponent<SceneComponent>();
            root.AddComponent<SettingComponent>();
            root.AddComponent<NetworkComponent>();
            root.AddComponent<WebRequestComponent>();
            root.AddComponent<DownloadComponent>();
            root.AddComponent<DataNodeComponent>();
            root.AddComponent<DataTableComponent>();
            root.AddComponent<DebuggerComponent>();
            root.AddComponent<LocalizationComponent>().LocalizationHelperTypeName = "Game.Runtime.LocalizationHelper";
            root.AddComponent<ObjectPoolComponent>();

            root.AddComponent<XLuaComponent>();
            root.AddComponent<UINativeComponent>();
            root.AddComponent<TimerComponent>();
            root.AddComponent<UIPackageManager>();
            root.AddComponent<PreLoadComponent>();
            root.AddComponent<QualitySettingComponent>();
            root.AddComponent<BehaviorAsset>();
            root.AddComponent<ClientApp>();
            root.AddComponent<SceneLoadEventRegister>();

            // Created while root is still inactive, so SDKComponent also waits for the activation
            // below.
            GameObject sdk = new GameObject("SDK");
            sdk.transform.SetParent(root.transform);
            sdk.AddComponent<SDKComponent>();

            // Wakes every component at once, with all settings already assigned.
            root.SetActive(true);
            return root;
        }

        /// <summary>The example's own asset root: the folder of Example.csproj, recorded at build time.</summary>
        public static string FindExampleRoot()
        {
            // The first attribute with this key wins; its value is returned as recorded, without
            // checking that the folder exists.
            foreach (AssemblyMetadataAttribute meta in typeof(StartScene).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
            {
                if (meta.Key == "ExampleRoot")
                {
                    return meta.Value;
                }
            }
            // Thrown when the assembly carries no ExampleRoot entry.
            throw new DirectoryNotFoundException("ExampleRoot not recorded");
        }
    }
}
