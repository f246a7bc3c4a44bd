// Stand-in for UnityEngine's MaterialPropertyBlock (replacement for the Unity engine): holds per-renderer property overrides.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        internal readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public bool isEmpty
        {
            get { return m_Floats.Count + m_Colors.Count + m_Vectors.Count + m_Textures.Count == 0; }
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color v) ? v : default(Color); }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : default(Vector4); }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture v) ? v : null; }

        public void Clear()
        {
            m_Floats.Clear();
            m_Colors.Clear();
            m_Vectors.Clear();
            m_Textures.Clear();
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            Clear();
            if (other == null)
            {
                return;
            }
            foreach (KeyValuePair<string, float> p in other.m_Floats) m_Floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Color> p in other.m_Colors) m_Colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector4> p in other.m_Vectors) m_Vectors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Texture> p in other.m_Textures) m_Textures[p.Key] = p.Value;
        }
    }
}
