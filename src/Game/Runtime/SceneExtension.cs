/*
 * Provides a camera component that lazily builds one material from a shader, plus extension
 * methods on the framework's SceneComponent for switching, unloading, loading and restarting
 * scenes. The static ActiveScenePath records which scene is treated as active. SetActiveScene
 * reads it to find the outgoing scene, activeSceneChanged updates it, and SafeUnloadScene resets
 * it to the start scene path when that scene is unloaded. Each operation walks a scene's root
 * objects and calls SceneLogic hooks on them, so a SceneLogic must sit on a root object to be
 * notified.
 */
using Game.Runtime;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    /// <summary>
    /// Built on first read and cached; while the shader is missing or unsupported it stays null and
    /// is retried on every read.
    /// </summary>
    public Material _Material
    {
        get
        {
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }

        Material m = new Material(shader);
        // DontSave keeps the material out of scene saves and unloads, which is why OnDestroy
        // destroys it.
        m.hideFlags = HideFlags.DontSave;
        if (m)
            return m;
        return null;
    }

    void OnDestroy()
    {
        if (_material != null)
            DestroyImmediate(_material);
    }
}
namespace Game.Runtime {
    /// <summary>
    /// Bundles user data with success, update and failure callbacks for one scene load.
    /// </summary>
    public class SceneLoadEvent
    {
        public object userData;
        public LoadSceneSuccess Success;
        public LoadSceneUpdate Update;
        public LoadSceneFailure Failure;
    }
    public static class SceneExtension
    {
        /// <summary>
        /// Path of the scene treated as active; it starts at the start scene and is the scene
        /// SetActiveScene switches away from.
        /// </summary>
        public static string ActiveScenePath = "Assets/Game/Start.unity";
        /// <summary>
        /// Works in two halves. Every root of the outgoing scene gets OnInActive, and its
        /// MainCamera-tagged cameras and all lights, inactive ones included, are switched off. The
        /// incoming scene gets OnActive and the same objects switched on. A half is skipped when
        /// its scene is invalid or not loaded according to ClientApp.Scene.
        /// </summary>
        static void activeSceneChanged(Scene current, Scene next)
        {

            if (current.IsValid())
            {
                if (ClientApp.Scene.SceneIsLoaded(current.path))
                {
                    var sceneObjArray = current.GetRootGameObjects();
                    for (int i = 0; i < sceneObjArray.Length; i++)
                    {

                        var sceneLogic = sceneObjArray[i].GetComponent<SceneLogic>();
                        if (sceneLogic != null)
                        {
                            sceneLogic.OnInActive();
                        }

                        var cameraArr = sceneObjArray[i].GetComponentsInChildren<Camera>(true);
                        for (int j = 0; j < cameraArr.Length; j++)
                        {
                            //查找相机赋值 
                            if (cameraArr[j].tag.CompareTo("MainCamera") == 0)
                            {
                                cameraArr[j].gameObject.SetActive(false);
                            }
                        }
                        // Every light under the root is switched off, not only tagged ones, so the
                        // outgoing scene's lights no longer light the incoming one.
                        var lightArr = sceneObjArray[i].GetComponentsInChildren<Light>(true);
                        for (int j = 0; j < lightArr.Length; j++)
                        {
                            lightArr[j].gameObject.SetActive(false);
                        }
                    }
                }
            }
            if (next.IsValid())
            {
                if (ClientApp.Scene.SceneIsLoaded(next.path))
                {
                    var sceneObjArray = next.GetRootGameObjects();
                    for (int i = 0; i < sceneObjArray.Length; i++)
                    {

                        var sceneLogic = sceneObjArray[i].GetComponent<SceneLogic>();
                        if (sceneLogic != null)
                        {
                            sceneLogic.OnActive();
                        }

                        var cameraArr = sceneObjArray[i].GetComponentsInChildren<Camera>(true);
                        for (int j = 0; j < cameraArr.Length; j++)
                        {
                            //查找相机赋值 
                            if (cameraArr[j].tag.CompareTo("MainCamera") == 0)
                            {
                                cameraArr[j].gameObject.SetActive(true);
                                // If several MainCamera-tagged cameras are found, the last one
                                // becomes ClientApp.Scene.MainCamera.
                                ClientApp.Scene.MainCamera = cameraArr[j];
                            }
                        }
                        var lightArr = sceneObjArray[i].GetComponentsInChildren<Light>(true);
                        for (int j = 0; j < lightArr.Length; j++)
                        {
                            lightArr[j].gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Unity's active scene and ActiveScenePath are updated only after both scenes have
            // been processed.
            SceneManager.SetActiveScene(next);
            ActiveScenePath = next.path;
        }
        /// <summary>
        /// 切换场景
        /// </summary>
        public static void SetActiveScene(this UnityGameFramework.Runtime.SceneComponent scene, string SceneName)
        {
            // Does nothing unless the target scene is loaded. The outgoing scene is found by the
            // stored path and the incoming one by name, so a stale ActiveScenePath gives an
            // invalid current scene and only the incoming half runs.
            string ScenePath = AssetUtility.GetScenePath(SceneName);
            if (scene.SceneIsLoaded(ScenePath))
            {
                var currentScene = SceneManager.GetSceneByPath(ActiveScenePath);
                var nextScene = SceneManager.GetSceneByName(SceneName);
                activeSceneChanged(currentScene, nextScene);
            }
        }
        /// <summary>
        /// 卸载场景
        /// </summary>
        public static void SafeUnloadScene(this UnityGameFramework.Runtime.SceneComponent scene, string SceneName, object UserData = null)
        {
            string ScenePath = AssetUtility.GetScenePath(SceneName);
            // Unloading keeps a fixed order: each root SceneLogic gets OnQuit with the user data
            // while the scene is still intact, then entities are hidden, then the scene is
            // unloaded.
            if (!scene.SceneIsLoaded(ScenePath))
                return;
            var sceneObj = SceneManager.GetSceneByName(SceneName);
            var sceneRootObj = sceneObj.GetRootGameObjects();
            for (int i = 0; i < sceneRootObj.Length; i++)
            {
                var sceneLogic = sceneRootObj[i].GetComponent<SceneLogic>();
                if (sceneLogic != null)
                {
                    sceneLogic.OnQuit(UserData);
                }
            }
            for (int i = 0; i < sceneRootObj.Length; i++)
            {
                // Inactive children are included; entities the entity component does not track by
                // Id are skipped.
                var objArray = sceneRootObj[i].GetComponentsInChildren<UnityGameFramework.Runtime.Entity>(true);
                for (int j = 0; j < objArray.Length; j++)
                {
                    if (ClientApp.Entity.HasEntity(objArray[j].Id))
                    {
                        ClientApp.Entity.HideEntity(objArray[j]);
                    }
                }
            }
            ClientApp.Scene.UnloadScene(ScenePath, UserData);
            // If the unloaded scene was the active one, the stored path falls back to the start
            // scene so a later SetActiveScene does not look up the unloaded scene.
            if (ActiveScenePath.CompareTo(ScenePath) == 0)
            {
                ActiveScenePath = "Assets/Game/Start.unity";
            }
        }
        /// <summary>
        /// 开始加载场景
        /// </summary>
        public static void LoadSceneAddLogic(this UnityGameFramework.Runtime.SceneComponent scene, string SceneName, SceneLuaData luaData)
        {
            // A second request while the same scene is still loading is rejected with an error
            // rather than starting another load; luaData travels as the load's user data.
            if (scene.SceneIsLoading(AssetUtility.GetScenePath(SceneName)))
            {
                Debug.LogError("场景正在加载中: " + SceneName);
                return;
            }
            scene.LoadScene(AssetUtility.GetScenePath(SceneName), luaData);
        }

        public static void Restart(this UnityGameFramework.Runtime.SceneComponent scene, string SceneName, SceneLuaData luaData)
        {
            // Restarts a loaded scene's logic in place without reloading; only the first root
            // named [SceneLogic] that has a SceneLogic is restarted.
            string ScenePath = AssetUtility.GetScenePath(SceneName);
            if (!scene.SceneIsLoaded(ScenePath))
                return;

            var sceneObj = SceneManager.GetSceneByName(SceneName);
            var sceneRootObj = sceneObj.GetRootGameObjects();
            for (int i = 0; i < sceneRootObj.Length; i++)
            {
                if (sceneRootObj[i].name.CompareTo("[SceneLogic]") == 0)
                {
                    var sceneLogic = sceneRootObj[i].GetComponent<SceneLogic>();
                    if (sceneLogic != null)
                    {
                        sceneLogic.OnQuit(null);
                        // The old component is destroyed immediately so that GetOrAddComponent
                        // attaches a fresh one rather than returning the old one.
                        UnityEngine.Object.DestroyImmediate(sceneLogic);
                        sceneLogic = sceneRootObj[i].GetOrAddComponent<SceneLogic>();
                        sceneLogic.OnInit(luaData);
                        // OnEnter is deferred through ClientApp.Timer instead of following OnInit
                        // in the same call; the closure captures the new component and luaData.
                        ClientApp.Timer.Add(100, 0, (id) =>
                        { 
                            sceneLogic.OnEnter(luaData);
                            return  false;
                        });
                        break;
                    }
                }
            }
        }
    }
      
}
