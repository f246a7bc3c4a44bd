// Stand-in for GameFramework's core types: references, base event args, log, exceptions, JSON utility (replacement for GameFramework).
using System;
using System.Collections.Generic;

namespace GameFramework
{
    public interface IReference
    {
        void Clear();
    }

    public abstract class BaseEventArgs : EventArgs, IReference
    {
        public abstract int Id { get; }

        public abstract void Clear();
    }

    /// <summary>
    /// Pools of reusable objects by type; thread-safe (network packets are acquired off the main thread).
    /// </summary>
    public static class ReferencePool
    {
        private static readonly Dictionary<Type, Stack<IReference>> s_Pools = new Dictionary<Type, Stack<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new()
        {
            lock (s_Pools)
            {
                Stack<IReference> pool;
                if (s_Pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
                {
                    return (T)pool.Pop();
                }
            }
            return new T();
        }

        /// <summary>
        /// Clears the reference and keeps it for the next Acquire of its type.
        /// </summary>
        public static void Release(IReference reference)
        {
            if (reference == null)
            {
                throw new GameFrameworkException("Reference is invalid.");
            }
            reference.Clear();
            lock (s_Pools)
            {
                Stack<IReference> pool;
                if (!s_Pools.TryGetValue(reference.GetType(), out pool))
                {
                    pool = new Stack<IReference>();
                    s_Pools.Add(reference.GetType(), pool);
                }
                // A second release of the same object is ignored here; GameFramework throws for it
                // when its strict check is on.
                if (!pool.Contains(reference))
                {
                    pool.Push(reference);
                }
            }
        }

        public static void ClearAll()
        {
            lock (s_Pools)
            {
                s_Pools.Clear();
            }
        }
    }

    public class GameFrameworkException : Exception
    {
        public GameFrameworkException()
        {
        }

        public GameFrameworkException(string message) : base(message)
        {
        }

        public GameFrameworkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public enum GameFrameworkLogLevel : byte
    {
        Debug = 0,
        Info,
        Warning,
        Error,
        Fatal
    }

    /// <summary>
    /// The framework's log; every message goes to the helper set with SetLogHelper (none: dropped).
    /// </summary>
    public static class GameFrameworkLog
    {
        public interface ILogHelper
        {
            void Log(GameFrameworkLogLevel level, object message);
        }

        private static ILogHelper s_LogHelper;

        public static void SetLogHelper(ILogHelper logHelper)
        {
            s_LogHelper = logHelper;
        }

        public static void Debug(string message)
        {
            Log(GameFrameworkLogLevel.Debug, message);
        }

        public static void Info(string message)
        {
            Log(GameFrameworkLogLevel.Info, message);
        }

        public static void Warning(string message)
        {
            Log(GameFrameworkLogLevel.Warning, message);
        }

        public static void Error(string message)
        {
            Log(GameFrameworkLogLevel.Error, message);
        }

        public static void Fatal(string message)
        {
            Log(GameFrameworkLogLevel.Fatal, message);
        }

        private static void Log(GameFrameworkLogLevel level, string message)
        {
            if (s_LogHelper != null)
            {
                s_LogHelper.Log(level, message);
            }
        }
    }

    public static class Utility
    {
        /// <summary>
        /// LitJson is always called directly here; GameFramework sends these calls to a helper set
        /// with SetJsonHelper and throws when none is set.
        /// </summary>
        public static class Json
        {
            /// <summary>
            /// Fills public settable properties and public fields of a new T from the JSON text (LitJson).
            /// </summary>
            public static T ToObject<T>(string json)
            {
                return LitJson.JsonMapper.ToObject<T>(json);
            }

            public static object ToObject(Type objectType, string json)
            {
                return LitJson.JsonMapper.ToObject(json, objectType);
            }

            public static string ToJson(object obj)
            {
                return LitJson.JsonMapper.ToJson(obj);
            }
        }
    }
}
