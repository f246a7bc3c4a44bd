// Stand-in for UnityGameFramework.Runtime's GameEntry, GameFrameworkComponent and shared enums (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public enum ShutdownType : byte
    {
        None = 0,
        Restart,
        Quit
    }

    public enum DebuggerActiveWindowType : byte
    {
        Auto = 0,
        Close,
        Open
    }

    public enum ReadWritePathType : byte
    {
        Unspecified = 0,
        TemporaryCache,
        PersistentData
    }

    /// <summary>
    /// The framework components of the running game, registered by GameFrameworkComponent.Awake.
    /// </summary>
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        /// <summary>
        /// The component of exactly type T, else the first one derived from T; null when there is none.
        /// </summary>
        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            return (T)GetComponent(typeof(T));
        }

        public static GameFrameworkComponent GetComponent(Type type)
        {
            s_Components.RemoveAll(c => c == null);
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component.GetType() == type)
                {
                    return component;
                }
            }
            // Falling back to a derived type is this stub's own behaviour; the real
            // GameEntry.GetComponent matches the exact type only and otherwise returns null.
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (type.IsAssignableFrom(component.GetType()))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Shuts the framework down and destroys the framework's root object; Quit also quits the application.
        /// </summary>
        public static void Shutdown(ShutdownType shutdownType)
        {
            Debug.Log("Shutdown Game Framework (" + shutdownType + ")...");
            BaseComponent baseComponent = GetComponent<BaseComponent>();
            GameFrameworkEntry.Shutdown();
            s_Components.Clear();
            if (baseComponent != null)
            {
                UnityEngine.Object.Destroy(baseComponent.gameObject);
            }
            // Restart does nothing beyond the shutdown here, whereas the real Shutdown reloads the
            // framework scene for it.
            if (shutdownType == ShutdownType.Quit)
            {
                Application.Quit();
            }
        }

        internal static void RegisterComponent(GameFrameworkComponent gameFrameworkComponent)
        {
            if (gameFrameworkComponent == null)
            {
                Debug.LogError("Game Framework component is invalid.");
                return;
            }
            // A second component of the same type replaces the first here; the real
            // RegisterComponent logs an error and keeps the one already registered.
            s_Components.RemoveAll(c => c == null || c.GetType() == gameFrameworkComponent.GetType());
            s_Components.Add(gameFrameworkComponent);
        }

        internal static void UnregisterComponent(GameFrameworkComponent gameFrameworkComponent)
        {
            s_Components.Remove(gameFrameworkComponent);
        }

        /// <summary>
        /// Finds a type by full name in every loaded assembly.
        /// </summary>
        internal static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        internal static T CreateHelper<T>(string typeName, T fallback) where T : class
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return fallback;
            }
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogError("Can not find helper type '" + typeName + "'.");
                return fallback;
            }
            T helper = Activator.CreateInstance(type) as T;
            if (helper == null)
            {
                Debug.LogError("Helper type '" + typeName + "' is not a " + typeof(T).Name + ".");
                return fallback;
            }
            return helper;
        }
    }

    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        /// <summary>
        /// Registers the component so GameEntry.GetComponent finds it.
        /// </summary>
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }

    /// <summary>
    /// A framework module that forwards the frame update and shutdown to one component.
    /// </summary>
    internal sealed class ComponentModule<T> : GameFrameworkModule where T : GameFrameworkComponent
    {
        private readonly Action<float, float> m_Update;
        private readonly Action m_Shutdown;
        private readonly int m_Priority;

        public ComponentModule(int priority, Action<float, float> update, Action shutdown)
        {
            m_Priority = priority;
            m_Update = update;
            m_Shutdown = shutdown;
        }

        public override int Priority
        {
            get { return m_Priority; }
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (m_Update != null)
            {
                m_Update(elapseSeconds, realElapseSeconds);
            }
        }

        public override void Shutdown()
        {
            if (m_Shutdown != null)
            {
                m_Shutdown();
            }
        }

        public static void Register(int priority, Action<float, float> update, Action shutdown)
        {
            GameFrameworkEntry.RegisterModule(new ComponentModule<T>(priority, update, shutdown));
        }
    }
}
