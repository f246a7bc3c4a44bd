// Stand-in for UnityEngine.SceneManagement's Scene, SceneManager and LoadSceneMode (replacement for the Unity engine).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle
        {
            get { return m_Handle; }
        }

        private SceneRegistry.SceneData Data
        {
            get { return SceneRegistry.Get(m_Handle); }
        }

        public bool IsValid()
        {
            return Data != null;
        }

        public string name
        {
            get { return Data != null ? Data.Name : null; }
        }

        public string path
        {
            get { return Data != null ? Data.Path : null; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.Loaded; }
        }

        /// <summary>
        /// Always -1 in this stub; Unity gives the scene's index in the build settings, and -1 only
        /// for a scene that is not listed there.
        /// </summary>
        public int buildIndex
        {
            get { return -1; }
        }

        public int rootCount
        {
            get { return Data != null ? Data.Roots.Count : 0; }
        }

        public GameObject[] GetRootGameObjects()
        {
            if (Data == null)
            {
                throw new ArgumentException("The scene is invalid.");
            }
            return Data.Roots.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
        public override string ToString() { return name ?? "(invalid scene)"; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            get { return SceneRegistry.Loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(SceneRegistry.Loaded[index].Handle);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(SceneRegistry.ActiveHandle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            SceneRegistry.SceneData data = SceneRegistry.Get(scene.handle);
            if (data == null || !data.Loaded || data.Handle == SceneRegistry.DontDestroyHandle)
            {
                return false;
            }
            SceneRegistry.SetActive(data.Handle);
            return true;
        }

        internal static void RaiseActiveSceneChanged(Scene previous, Scene next)
        {
            Action<Scene, Scene> handler = activeSceneChanged;
            if (handler != null)
            {
                handler(previous, next);
            }
        }

        internal static void ClearEvents()
        {
            activeSceneChanged = null;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneRegistry.SceneData data in SceneRegistry.Loaded)
            {
                if (data.Name == name || data.Path == name)
                {
                    return new Scene(data.Handle);
                }
            }
            return new Scene(0);
        }

        public static Scene GetSceneByPath(string scenePath)
        {
            foreach (SceneRegistry.SceneData data in SceneRegistry.Loaded)
            {
                if (string.Equals(data.Path, scenePath, StringComparison.OrdinalIgnoreCase))
                {
                    return new Scene(data.Handle);
                }
            }
            return new Scene(0);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            SceneRegistry.SceneData data = SceneRegistry.Get(scene.handle);
            if (go == null || data == null || !data.Loaded)
            {
                throw new ArgumentException("Scene or GameObject is invalid.");
            }
            if (go.transform.parent != null)
            {
                throw new ArgumentException("Gameobject is not a root in a scene");
            }
            SceneRegistry.RemoveRoot(go);
            SceneRegistry.AddRoot(go, data.Handle);
        }

        // Engine scenes are not stored: loading one gives an empty scene of that name.
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Unity finishes LoadScene in the next frame. Here, in Single mode, the new scene is made
        /// active and the other loaded scenes are unloaded before this call returns.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            string path = sceneName.EndsWith(".unity", StringComparison.OrdinalIgnoreCase) ? sceneName : sceneName + ".unity";
            Scene scene = SceneStandIn.Create(path);
            if (mode == LoadSceneMode.Single)
            {
                SetActiveScene(scene);
                foreach (SceneRegistry.SceneData data in SceneRegistry.Loaded.ToArray())
                {
                    if (data.Handle != scene.handle)
                    {
                        SceneStandIn.Unload(new Scene(data.Handle));
                    }
                }
            }
        }
    }
}
