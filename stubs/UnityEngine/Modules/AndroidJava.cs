// Stand-in for UnityEngine's Android Java bridge (replacement for the Unity engine): records the calls, holds field values, returns defaults.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        private readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
        private readonly Dictionary<string, AndroidJavaObject> m_Children = new Dictionary<string, AndroidJavaObject>();

        // every call this object received (also in AndroidBridge.Calls)
        public readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Record("<init>", args);
        }

        public string ClassName { get; private set; }

        private void Record(string method, object[] args)
        {
            AndroidJavaCall call = new AndroidJavaCall(ClassName, method, args ?? new object[0]);
            Calls.Add(call);
            AndroidBridge.Calls.Add(call);
        }

        // object-typed results are stand-in objects, one per member name; others are default values
        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (!m_Children.TryGetValue(member, out AndroidJavaObject child))
                {
                    child = new AndroidJavaObject(ClassName + "." + member);
                    m_Children[member] = child;
                }
                return (T)(object)child;
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            // The runnable runs at once on the calling thread, before Call returns. On Android,
            // runOnUiThread called from another thread queues it for the UI thread to run later.
            if (methodName == "runOnUiThread" && args != null && args.Length == 1 && args[0] is AndroidJavaRunnable runnable)
            {
                runnable();
            }
        }

        /// <summary>
        /// No Java method runs. The result is default(T), or for AndroidJavaObject the same
        /// recorded child for every call of that method name, not the value Java would return.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName + "()");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName + "()");
        }

        public T Get<T>(string fieldName)
        {
            return m_Fields.TryGetValue(fieldName, out object v) && v is T t ? t : Result<T>(fieldName);
        }

        public void Set<T>(string fieldName, T val)
        {
            Record("set:" + fieldName, new object[] { val });
            m_Fields[fieldName] = val;
        }

        /// <summary>
        /// Static and instance fields share this object's one dictionary, so a value set through
        /// another AndroidJavaClass of the same class name is not seen here, unlike Java's single
        /// static field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return Get<T>(fieldName);
        }

        public void SetStatic<T>(string fieldName, T val)
        {
            Set(fieldName, val);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
