// Stand-in for UnityGameFramework.Runtime's BaseComponent: log helper set-up and the per-frame framework update (replacement for UnityGameFramework).
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class BaseComponent : GameFrameworkComponent
    {
        private string m_LogHelperTypeName = "UnityGameFramework.Runtime.DefaultLogHelper";
        private bool m_Awake;

        public bool EditorResourceMode { get; set; } = true;

        /// <summary>
        /// Full name of the GameFrameworkLog.ILogHelper created in Awake (any loaded assembly).
        /// </summary>
        public string LogHelperTypeName
        {
            get { return m_LogHelperTypeName; }
            set
            {
                m_LogHelperTypeName = value;
                if (m_Awake)
                {
                    SetLogHelper();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_Awake = true;
            SetLogHelper();
        }

        /// <summary>
        /// Creates the log helper named by LogHelperTypeName (set after Awake by a host: applied at once).
        /// </summary>
        private void SetLogHelper()
        {
            GameFrameworkLog.ILogHelper logHelper = GameEntry.CreateHelper<GameFrameworkLog.ILogHelper>(m_LogHelperTypeName, null);
            GameFrameworkLog.SetLogHelper(logHelper ?? new DefaultLogHelper());
        }

        private void Update()
        {
            GameFrameworkEntry.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void OnDestroy()
        {
            GameFrameworkEntry.Shutdown();
        }
    }

    /// <summary>
    /// Framework log to the engine log (used when no log helper type is configured).
    /// </summary>
    public class DefaultLogHelper : GameFrameworkLog.ILogHelper
    {
        public void Log(GameFrameworkLogLevel level, object message)
        {
            switch (level)
            {
                case GameFrameworkLogLevel.Debug:
                case GameFrameworkLogLevel.Info:
                    Debug.Log(message.ToString());
                    break;
                case GameFrameworkLogLevel.Warning:
                    Debug.LogWarning(message.ToString());
                    break;
                case GameFrameworkLogLevel.Error:
                    Debug.LogError(message.ToString());
                    break;
                default:
                    throw new GameFrameworkException(message.ToString());
            }
        }
    }
}
