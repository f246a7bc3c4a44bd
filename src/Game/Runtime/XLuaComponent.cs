/*
 * Owns the single LuaEnv and the glue between it and C#. AddScripts caches Lua source bytes under
 * their Lua scripts path, and InitLua installs a loader that serves require from that cache.
 * Scripts must therefore be added, and InitLua called, before StartLua requires the entry module.
 * StartLua also fetches the Lua log handler that Unity log messages are then forwarded to. The
 * Unity focus, pause and quit callbacks call matching Lua globals when present. A C# event pool
 * maps integer ids to handler lists: Fire sends a LuaEventArgs through ClientApp.Event, and
 * OnLuaEvent delivers its payload to the handlers for that id.
 */
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using XLua;
using System.Collections.Generic;

namespace Game.Runtime
{
    public class XLuaComponent : GameFrameworkComponent
    {
        public float m_LastOperationElapse = 0f;
        /// <summary>
        /// Seconds of unscaled time between Lua collections, so time scale does not stretch or
        /// shrink the interval.
        /// </summary>
        public float m_UnloadUnusedAssetsInterval = 60f;
        private LuaEnv lua; 
        private EventComponent m_EventComponent;
        private ResourceComponent m_ResourceComponent;
        Dictionary<string, byte[]> m_Scripts = new Dictionary<string, byte[]>();
        private string[] m_Filelist = null;
        private int LoadProgressCount = 0;
        private Dictionary<int, List<System.Action<object>>> eventPool = new Dictionary<int, List<System.Action<object>>>();
        private LuaFunction luaOnLogMessageReceived;
        public LuaEnv Env { get { return lua; } }
        protected override void Awake()
        {
            base.Awake();
            try
            {
                // If creation throws, the failure is only logged and lua stays null. The focus and
                // pause callbacks check for that case.
                lua = new LuaEnv();
            }
            catch
            {
                Debug.Log("创建lua虚拟机失败");
            }

            
        }
        private void Update()
        {
            m_LastOperationElapse += Time.unscaledDeltaTime;
            // With the default of 60, at 60 frames per second a collection runs about every 3600
            // frames, and the timer then restarts from zero.
            if (m_LastOperationElapse >= m_UnloadUnusedAssetsInterval)
            {
                lua.GC();
                m_LastOperationElapse = 0f;
            }
        }
        private void Start()
        {
            // Registers rapidjson as a builtin module so Lua code can require it.
            lua.AddBuildin("rapidjson", LuaDLL.Lua.LoadRapidJson);
            BaseComponent baseComponent = GameEntry.GetComponent<BaseComponent>();
            if (baseComponent == null)
            {
                return;
            }

            m_EventComponent = GameEntry.GetComponent<EventComponent>();
            if (m_EventComponent == null)
            {
                return;
            }

            m_ResourceComponent = GameEntry.GetComponent<ResourceComponent>();
            if (m_ResourceComponent == null)
            {
                return;
            }
            // These subscriptions happen only when all three components were found.
            m_EventComponent.Subscribe(LuaEventArgs.EventId, OnLuaEvent);
            Application.logMessageReceived += OnLogMessageReceived;
        }

        private void OnLogMessageReceived(string logMessage, string stackTrace, LogType logType)
        {
            if(luaOnLogMessageReceived != null)
            {
                luaOnLogMessageReceived.Call(logMessage,stackTrace,logType);
            }
        }

        private void OnApplicationQuit()
        {
            LuaFunction luaOnApplicationQuit = lua.Global.Get<LuaFunction>("OnApplicationQuit");
            if (luaOnApplicationQuit != null)
            {
                luaOnApplicationQuit.Call();
            }
        }

        private void OnDestroy()
        {
            // Unhooked before the environment is disposed, so no log message reaches a disposed
            // Lua function.
            Application.logMessageReceived -= OnLogMessageReceived;
            if (m_EventComponent != null)
            {
                m_EventComponent.Unsubscribe(LuaEventArgs.EventId, OnLuaEvent);
            }
            eventPool.Clear();
            System.GC.Collect();
            lua.Dispose();
            lua = null;
        }

        public void InitLua()
        {
            lua.AddLoader(Loader);
        }

        private byte[] Loader(ref string fn)
        {
            Debug.Log("fn: " + fn);
            
            return GetScripts(fn);
        }

        public void AddScripts(string AssetName, byte[] bytes)
        {
            if (!m_Scripts.ContainsKey(AssetName))
            {
                m_Scripts.Add(AssetName, bytes);
                return;
            }
            m_Scripts[AssetName] = bytes;
        }

        public byte[] GetScripts(string fn)
        {
            // Lua module names use dots; e.g. ui.main becomes ui/main before
            // AssetUtility.GetLuaScriptsPath turns it into the cache key. Returns null when the
            // script is not cached.
            string scriptName = fn.Replace('.', '/');
            fn = scriptName;
            string luaScriptsPath = AssetUtility.GetLuaScriptsPath(scriptName);
            if(m_Scripts.ContainsKey(luaScriptsPath))
            {
                return m_Scripts[luaScriptsPath];
            }
            return null;
        }

        public void StartLua(string fileName)
        {
            // Escapes backslash, quote, newline and carriage return so the name stays one Lua
            // string literal; e.g. a"b becomes a\"b.
            string safeName = fileName == null ? fileName : fileName.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
            lua.DoString("require(\"" + safeName + "\")");
            // Fetched after main has run, so main must define OnLogMessageReceived for logs to be
            // forwarded.
            luaOnLogMessageReceived = lua.Global.Get<LuaFunction>("OnLogMessageReceived");
        }


        public void Subscribe(int EventID, System.Action<object> handler)
        {
            if (!eventPool.ContainsKey(EventID))
            {
                eventPool.Add(EventID, new List<System.Action<object>>());
            }

            // A handler is added only once per id.
            if (!eventPool[EventID].Contains(handler))
            {
                eventPool[EventID].Add(handler);
            }
        }

        public void UnSubscribe(int EventID, System.Action<object> handler)
        {
            List<System.Action<object>> list;
            if(eventPool.TryGetValue(EventID,out list))
            {
                list.Remove(handler);
                // Empty lists are dropped, so the pool holds only ids that have handlers.
                if(list.Count == 0)
                {
                    eventPool.Remove(EventID);
                }
            }
        }

	private void OnApplicationFocus(bool focus)
        {
            if (lua == null)
                return;

            LuaFunction luaapplicationFocus = lua.Global.Get<LuaFunction>("OnApplicationFocus");
            if (luaapplicationFocus != null)
            {
                luaapplicationFocus.Call(focus);
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (lua == null)
                return;
            LuaFunction luaapplicationPause = lua.Global.Get<LuaFunction>("OnApplicationPause");
            if (luaapplicationPause != null)
            {
                luaapplicationPause.Call(pause);
            }
        }

        public void Fire(int EventId, object UserData)
        {
            ClientApp.Event.Fire(this, ReferencePool.Acquire<LuaEventArgs>().Fill(EventId, UserData));
        }

        private void OnLuaEvent(object sender, GameFramework.Event.GameEventArgs eventArgs)
        {
            LuaEventArgs ne = eventArgs as LuaEventArgs;
            if (ne == null)
            {
                return;
            }
            
            List<System.Action<object>> list = null;
            if(eventPool.TryGetValue(ne.LuaEventID,out list))
            {
                // Walks backwards so that a handler which unsubscribes itself while running does
                // not shift handlers not yet called. As a result, handlers run newest first.
                for(int i = list.Count - 1; i >=0 ; i--)
                {
                    list[i].Invoke(ne.UserData);
                }
            }
        }
    }
}
