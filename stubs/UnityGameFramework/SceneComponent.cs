// Stand-in for UnityGameFramework.Runtime's SceneComponent and scene event args (replacement for UnityGameFramework).
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Loads scenes additively over the next frames (engine scenes are not written: each load gives an
    /// empty scene of the asset's path) and unloads them.
    /// </summary>
    public sealed class SceneComponent : GameFrameworkComponent
    {
        private sealed class LoadingScene
        {
            public string SceneAssetName;
            public object UserData;
            public float StartTime;
            public int Step;
        }

        private readonly List<string> m_LoadedSceneAssetNames = new List<string>();
        private readonly List<LoadingScene> m_LoadingScenes = new List<LoadingScene>();
        private EventComponent m_EventComponent;

        public Camera MainCamera { get; set; }

        protected override void Awake()
        {
            base.Awake();
            ComponentModule<SceneComponent>.Register(10, OnFrameworkUpdate, OnFrameworkShutdown);
        }

        /// <summary>
        /// The scene's name: the asset file name without its extension.
        /// </summary>
        public static string GetSceneName(string sceneAssetName)
        {
            if (string.IsNullOrEmpty(sceneAssetName))
            {
                Debug.LogError("Scene asset name is invalid.");
                return null;
            }
            return Path.GetFileNameWithoutExtension(sceneAssetName);
        }

        public bool SceneIsLoaded(string sceneAssetName)
        {
            return m_LoadedSceneAssetNames.Contains(sceneAssetName);
        }

        public bool SceneIsLoading(string sceneAssetName)
        {
            return m_LoadingScenes.Exists(s => s.SceneAssetName == sceneAssetName);
        }

        /// <summary>
        /// Starts loading: LoadSceneUpdateEventArgs on the next framework update, then the scene exists and
        /// LoadSceneSuccessEventArgs (Duration, UserData) follows on the one after.
        /// </summary>
        public void LoadScene(string sceneAssetName, object userData)
        {
            if (string.IsNullOrEmpty(sceneAssetName))
            {
                Debug.LogError("Scene asset name is invalid.");
                return;
            }
            if (SceneIsLoading(sceneAssetName) || SceneIsLoaded(sceneAssetName))
            {
                Debug.LogError("Scene asset '" + sceneAssetName + "' is being loaded or is already loaded.");
                return;
            }
            m_LoadingScenes.Add(new LoadingScene { SceneAssetName = sceneAssetName, UserData = userData, StartTime = Time.realtimeSinceStartup });
        }

        /// <summary>
        /// Unloads a loaded scene (its objects are destroyed); a scene still loading is cancelled.
        /// </summary>
        public void UnloadScene(string sceneAssetName, object userData)
        {
            if (string.IsNullOrEmpty(sceneAssetName))
            {
                Debug.LogError("Scene asset name is invalid.");
                return;
            }
            // A pending load is cancelled here, whereas UnityGameFramework refuses to unload a
            // scene that is still loading.
            if (m_LoadingScenes.RemoveAll(s => s.SceneAssetName == sceneAssetName) > 0)
            {
                return;
            }
            if (!SceneIsLoaded(sceneAssetName))
            {
                Debug.LogError("Scene asset '" + sceneAssetName + "' is not loaded.");
                return;
            }
            // Unloads at once, ignores userData and fires no unload event, whereas
            // UnityGameFramework unloads asynchronously and reports through events.
            m_LoadedSceneAssetNames.Remove(sceneAssetName);
            UnloadEngineScene(sceneAssetName);
        }

        /// <summary>
        /// Unloads the engine scene of the asset path (or name); false when there is none.
        /// </summary>
        internal static bool UnloadEngineScene(string sceneAssetName)
        {
            SceneComponent sceneComponent = GameEntry.GetComponent<SceneComponent>();
            if (sceneComponent != null)
            {
                sceneComponent.m_LoadedSceneAssetNames.Remove(sceneAssetName);
            }
            Scene scene = SceneManager.GetSceneByPath(sceneAssetName);
            if (!scene.IsValid())
            {
                scene = SceneManager.GetSceneByName(GetSceneName(sceneAssetName));
            }
            if (!scene.IsValid())
            {
                return false;
            }
            SceneStandIn.Unload(scene);
            return true;
        }

        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            foreach (LoadingScene loading in m_LoadingScenes.ToArray())
            {
                if (!m_LoadingScenes.Contains(loading))
                {
                    continue;
                }
                if (loading.Step == 0)
                {
                    loading.Step = 1;
                    // Progress is always 0.5 in this stub, whereas UnityGameFramework reports the
                    // engine's actual load progress.
                    Fire(LoadSceneUpdateEventArgs.Create(loading.SceneAssetName, 0.5f, loading.UserData));
                    continue;
                }
                m_LoadingScenes.Remove(loading);
                Scene scene = SceneStandIn.Create(loading.SceneAssetName);
                if (!scene.IsValid())
                {
                    Fire(LoadSceneFailureEventArgs.Create(loading.SceneAssetName, "Can not load scene '" + loading.SceneAssetName + "'.", loading.UserData));
                    continue;
                }
                m_LoadedSceneAssetNames.Add(loading.SceneAssetName);
                Fire(LoadSceneSuccessEventArgs.Create(loading.SceneAssetName, Time.realtimeSinceStartup - loading.StartTime, loading.UserData));
            }
        }

        private void OnFrameworkShutdown()
        {
            m_LoadingScenes.Clear();
            m_LoadedSceneAssetNames.Clear();
        }

        private void Fire(GameEventArgs e)
        {
            if (m_EventComponent == null)
            {
                m_EventComponent = GameEntry.GetComponent<EventComponent>();
            }
            if (m_EventComponent != null)
            {
                m_EventComponent.Fire(this, e);
            }
            else
            {
                ReferencePool.Release(e);
            }
        }
    }

    public sealed class LoadSceneSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneSuccessEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }

        public string SceneAssetName { get; private set; }

        public float Duration { get; private set; }

        public object UserData { get; private set; }

        public static LoadSceneSuccessEventArgs Create(string sceneAssetName, float duration, object userData)
        {
            LoadSceneSuccessEventArgs e = ReferencePool.Acquire<LoadSceneSuccessEventArgs>();
            e.SceneAssetName = sceneAssetName;
            e.Duration = duration;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SceneAssetName = null;
            Duration = 0f;
            UserData = null;
        }
    }

    public sealed class LoadSceneFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneFailureEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }

        public string SceneAssetName { get; private set; }

        public string ErrorMessage { get; private set; }

        public object UserData { get; private set; }

        public static LoadSceneFailureEventArgs Create(string sceneAssetName, string errorMessage, object userData)
        {
            LoadSceneFailureEventArgs e = ReferencePool.Acquire<LoadSceneFailureEventArgs>();
            e.SceneAssetName = sceneAssetName;
            e.ErrorMessage = errorMessage;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SceneAssetName = null;
            ErrorMessage = null;
            UserData = null;
        }
    }

    public sealed class LoadSceneUpdateEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(LoadSceneUpdateEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }

        public string SceneAssetName { get; private set; }

        public float Progress { get; private set; }

        public object UserData { get; private set; }

        public static LoadSceneUpdateEventArgs Create(string sceneAssetName, float progress, object userData)
        {
            LoadSceneUpdateEventArgs e = ReferencePool.Acquire<LoadSceneUpdateEventArgs>();
            e.SceneAssetName = sceneAssetName;
            e.Progress = progress;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            SceneAssetName = null;
            Progress = 0f;
            UserData = null;
        }
    }
}
