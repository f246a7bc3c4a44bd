// Stand-in for the Unity player loop (replacement for the Unity engine): the host drives frames through Engine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static bool s_ShutDown;
        private static int s_MainThread;

        // the thread calling Step (any thread before the first Step)
        internal static bool IsMainThread
        {
            get { return s_MainThread == 0 || Environment.CurrentManagedThreadId == s_MainThread; }
        }

        // project root holding Assets/ (Application.dataPath = AssetRoot/Assets unless set)
        public static string AssetRoot { get; set; } = Environment.CurrentDirectory;

        // set by Application.Quit()
        public static bool QuitRequested { get; set; }

        // when true, Run sleeps so that each frame lasts at least its deltaTime of wall-clock time
        public static bool RealTime { get; set; }

        // the URLs given to Application.OpenURL, in order
        public static readonly List<string> OpenedUrls = new List<string>();

        // names a user layer (8..31) for LayerMask.NameToLayer / LayerToName
        public static void SetLayerName(int layer, string name)
        {
            LayerMask.SetName(layer, name);
        }

        // the texts drawn by OnGUI (GUILayout buttons and labels) in the last frame
        public static IReadOnlyList<string> GuiTexts
        {
            get { return GUI.s_Texts; }
        }

        // One frame: Start of new behaviours, FixedUpdate, Update, built-in components, coroutines, Invoke timers,
        // LateUpdate, camera image effects, OnGUI, end-of-frame coroutines, pending Destroy. Time advances at the frame's start.
        public static void Step(float deltaTime = 1f / 60f)
        {
            s_MainThread = Environment.CurrentManagedThreadId;
            Debug.FlushThreadedLogs();
            Time.Advance(deltaTime);
            RunStarts();
            float fixedStep = Time.fixedDeltaTime;
            s_FixedAccumulator += Time.deltaTime;
            int fixedRuns = 0;
            while (fixedStep > 0f && s_FixedAccumulator >= fixedStep && fixedRuns < 10)
            {
                s_FixedAccumulator -= fixedStep;
                Time.fixedTime += fixedStep;
                Broadcast("FixedUpdate");
                fixedRuns++;
            }
            if (fixedRuns == 10)
            {
                s_FixedAccumulator = 0f;
            }
            SendMouseEvents();
            Broadcast("Update");
            foreach (Component c in Lifecycle.Builtins.ToArray())
            {
                if (!c.m_Destroyed)
                {
                    c.EngineUpdate(Time.deltaTime);
                }
            }
            Coroutines.Tick(false);
            Invokes.Tick();
            Broadcast("LateUpdate");
            RenderPass.RenderAll();
            GUI.s_Texts.Clear();
            Broadcast("OnGUI");
            Coroutines.Tick(true);
            Lifecycle.ProcessPendingDestroy();
            InputFeed.EndFrame();
        }

        private static float s_FixedAccumulator;

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        any = true;
                        object result = Messages.Find(mb.GetType(), "Start", 0) is System.Reflection.MethodInfo start ? Messages.Call(mb, start, null) : null;
                        if (result is System.Collections.IEnumerator routine && mb.isActiveAndEnabled)
                        {
                            Coroutines.Start(mb, routine);
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        private static GameObject s_MouseTarget;
        private static readonly string[] s_MouseMessages = { "OnMouseDown", "OnMouseDrag", "OnMouseUp" };

        // OnMouseDown / OnMouseDrag (each later frame the left button is held) / OnMouseUp to the object whose collider
        // a left press hits on a ray from the main camera through the mouse position; casts only when a behaviour
        // has one of these messages, so other code's fed hits are not taken.
        private static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                s_MouseTarget = null;
                Camera cam = Camera.main;
                bool wanted = Lifecycle.Behaviours.Exists(mb => Array.Exists(s_MouseMessages, m => Messages.Find(mb.GetType(), m, 0) != null));
                if (wanted && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.collider != null)
                {
                    s_MouseTarget = hit.collider.gameObject;
                    s_MouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (s_MouseTarget != null && Input.GetMouseButton(0))
            {
                s_MouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            }
            else if (s_MouseTarget != null)
            {
                s_MouseTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                s_MouseTarget = null;
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled)
                {
                    System.Reflection.MethodInfo m = Messages.Find(mb.GetType(), message, 0);
                    if (m != null)
                    {
                        Messages.Call(mb, m, null);
                    }
                }
            }
        }

        // Steps until Application.Quit() or maxFrames (< 0: no limit); on quit runs Shutdown. Returns the frames run.
        public static int Run(int maxFrames = -1, float deltaTime = 1f / 60f)
        {
            int frames = 0;
            Stopwatch watch = Stopwatch.StartNew();
            while (!QuitRequested && (maxFrames < 0 || frames < maxFrames))
            {
                long frameStart = watch.ElapsedMilliseconds;
                Step(deltaTime);
                frames++;
                if (RealTime)
                {
                    int rest = (int)(deltaTime * 1000f - (watch.ElapsedMilliseconds - frameStart));
                    if (rest > 0)
                    {
                        Thread.Sleep(rest);
                    }
                }
            }
            if (QuitRequested)
            {
                Shutdown();
            }
            return frames;
        }

        // What the player does when quitting: OnApplicationQuit to every behaviour, then every object is destroyed
        // (OnDisable/OnDestroy) and PlayerPrefs are saved. Runs once until Reset.
        public static void Shutdown()
        {
            if (s_ShutDown)
            {
                return;
            }
            s_ShutDown = true;
            QuitRequested = true;
            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Messages.Send(mb, "OnApplicationQuit", null, 0);
                }
            }
            Lifecycle.DestroyAllSceneObjects();
            PlayerPrefs.Save();
        }

        // Delivers OnApplicationFocus(bool) to every active behaviour.
        public static void SendApplicationFocus(bool hasFocus)
        {
            Application.isFocused = hasFocus;
            SendToAll("OnApplicationFocus", hasFocus);
        }

        // Delivers OnApplicationPause(bool) to every active behaviour.
        public static void SendApplicationPause(bool pauseStatus)
        {
            SendToAll("OnApplicationPause", pauseStatus);
        }

        private static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, message, value, 1);
                }
            }
        }

        // Destroys every object (OnDisable/OnDestroy run) and clears the engine's statics: time, scenes (a fresh start
        // scene), PlayerPrefs cache, quit flag, fed input and physics, Android calls, opened URLs, loaded-asset cache,
        // log and scene event handlers, layer names, Shader/QualitySettings/RenderTexture.active/GUI.skin values, GUI texts.
        // Host settings (AssetRoot, RealTime, Application/SystemInfo/Screen/Debug.isDebugBuild values) stay.
        public static void Reset()
        {
            Lifecycle.DestroyAllSceneObjects();
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneRegistry.Init();
            SceneManager.ClearEvents();
            Application.ClearEvents();
            Time.Reset();
            s_FixedAccumulator = 0f;
            s_MouseTarget = null;
            PlayerPrefs.ClearCache();
            QuitRequested = false;
            s_ShutDown = false;
            InputFeed.Clear();
            PhysicsFeed.Clear();
            AndroidBridge.Calls.Clear();
            OpenedUrls.Clear();
            AssetFile.ClearCache();
            LayerMask.ResetNames();
            Shader.globalMaximumLOD = int.MaxValue;
            QualitySettings.antiAliasing = 0;
            QualitySettings.shadowDistance = 150f;
            QualitySettings.shadowCascades = 4;
            RenderTexture.active = null;
            GUI.skin = null;
            GUI.s_Texts.Clear();
        }
    }
}
