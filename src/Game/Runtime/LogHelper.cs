/*
 * Routes framework log messages to the Unity console by level. Debug messages are dropped, and
 * Info, Warning and Error go to the matching Debug method. Any other level throws a
 * GameFrameworkException carrying the message.
 */
using UnityEngine;
using GameFramework;

namespace Game.Runtime
{
    public class LogHelper : GameFrameworkLog.ILogHelper
    {
        public void Log(GameFrameworkLogLevel level, object message)
        {
            switch (level)
            {
                case GameFrameworkLogLevel.Debug:
                    break;
                case GameFrameworkLogLevel.Info:
                    UnityEngine.Debug.Log(message.ToString());
                    break;

                case GameFrameworkLogLevel.Warning:
                    UnityEngine.Debug.LogWarning(message.ToString());
                    break;

                case GameFrameworkLogLevel.Error:
                    UnityEngine.Debug.LogError(message.ToString());
                    break;

                default:
                    throw new GameFrameworkException(message.ToString());
            }
        }
    }
}
