// Stand-in for the engine's scene bookkeeping (replacement for the Unity engine).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class SceneRegistry
    {
        internal const string StartScenePath = "Assets/Game/Start.unity";

        internal sealed class SceneData
        {
            public int Handle;
            public string Path;
            public string Name;
            public bool Loaded;
            public readonly List<GameObject> Roots = new List<GameObject>();
        }

        private static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        private static int s_NextHandle;
        internal static int ActiveHandle;
        internal static int DontDestroyHandle;

        static SceneRegistry()
        {
            Init();
        }

        internal static void Init()
        {
            s_Scenes.Clear();
            Loaded.Clear();
            SceneData ddol = New("DontDestroyOnLoad");
            ddol.Name = "DontDestroyOnLoad";
            DontDestroyHandle = ddol.Handle;
            SceneData start = New(StartScenePath);
            Loaded.Add(start);
            ActiveHandle = start.Handle;
        }

        private static SceneData New(string path)
        {
            SceneData data = new SceneData
            {
                Handle = ++s_NextHandle,
                Path = path,
                Name = System.IO.Path.GetFileNameWithoutExtension(path),
                Loaded = true
            };
            s_Scenes[data.Handle] = data;
            return data;
        }

        internal static SceneData Create(string path)
        {
            SceneData data = New(path);
            Loaded.Add(data);
            return data;
        }

        internal static SceneData Get(int handle)
        {
            return handle != 0 && s_Scenes.TryGetValue(handle, out SceneData data) ? data : null;
        }

        internal static void Remove(SceneData data)
        {
            data.Loaded = false;
            Loaded.Remove(data);
            s_Scenes.Remove(data.Handle);
            if (data.Handle == ActiveHandle)
            {
                SetActive(Loaded.Count > 0 ? Loaded[0].Handle : 0);
            }
        }

        internal static void SetActive(int handle)
        {
            if (handle == ActiveHandle)
            {
                return;
            }
            Scene previous = new Scene(ActiveHandle);
            ActiveHandle = handle;
            SceneManager.RaiseActiveSceneChanged(previous, new Scene(handle));
        }

        internal static void AddRoot(GameObject go, int handle)
        {
            SceneData data = Get(handle);
            if (data == null || !data.Loaded)
            {
                data = Get(ActiveHandle);
                if (data == null)
                {
                    data = Create(StartScenePath);
                    ActiveHandle = data.Handle;
                }
            }
            go.m_SceneHandle = data.Handle;
            if (!data.Roots.Contains(go))
            {
                data.Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            SceneData data = Get(go.m_SceneHandle);
            if (data != null)
            {
                data.Roots.Remove(go);
            }
        }

        internal static int RootIndex(GameObject go)
        {
            SceneData data = Get(go.m_SceneHandle);
            return data != null ? data.Roots.IndexOf(go) : 0;
        }

        internal static List<GameObject> AllRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (SceneData data in Loaded)
            {
                roots.AddRange(data.Roots);
            }
            SceneData ddol = Get(DontDestroyHandle);
            if (ddol != null)
            {
                roots.AddRange(ddol.Roots);
            }
            return roots;
        }

        internal static List<GameObject> AllSceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in AllRoots())
            {
                AddTree(root, all);
            }
            return all;
        }

        private static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AddTree(child.m_GameObject, all);
            }
        }
    }
}
