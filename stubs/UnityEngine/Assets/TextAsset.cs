// Stand-in for UnityEngine's TextAsset and ScriptableObject (replacement for the Unity engine).
using System;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Name = name ?? string.Empty;
        }

        public byte[] bytes
        {
            get { return (byte[])m_Bytes.Clone(); }
        }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public long dataSize
        {
            get { return m_Bytes.Length; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        /// <summary>
        /// An unknown class name gives null here with no log; Unity logs an error saying there is
        /// no script with that name.
        /// </summary>
        public static ScriptableObject CreateInstance(string className)
        {
            Type type = TypeFinder.Find(className);
            return type != null ? CreateInstance(type) : null;
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Construct(type);
            if (so != null)
            {
                so.SendCreated();
            }
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static ScriptableObject Construct(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject.");
                return null;
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        internal void SendCreated()
        {
            Messages.Send(this, "Awake", null, 0);
            Messages.Send(this, "OnEnable", null, 0);
        }

        internal override void OnObjectDestroyed()
        {
            Messages.Send(this, "OnDisable", null, 0);
            Messages.Send(this, "OnDestroy", null, 0);
        }
    }
}
