using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// Shader property overrides for one renderer, kept in a property block so the shared
    /// materials stay untouched.
    /// </summary>
    public class MaterialPropertyToShader
    {
        private readonly Renderer m_Renderer;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public MaterialPropertyToShader(Renderer renderer)
        {
            m_Renderer = renderer;
        }

        /// <summary>
        /// Unity's null check is also false for a destroyed renderer, so every setter does nothing
        /// then.
        /// </summary>
        public bool CheckRender()
        {
            return m_Renderer != null;
        }

        public bool HasProperty(string name)
        {
            // Only the first shared material is checked.
            return CheckRender() && m_Renderer.sharedMaterial != null && m_Renderer.sharedMaterial.HasProperty(name);
        }

        public void SetFloat(string name, float value)
        {
            if (CheckRender())
            {
                // The block keeps earlier values, so each call re-applies all overrides set so
                // far.
                m_Block.SetFloat(name, value);
                m_Renderer.SetPropertyBlock(m_Block);
            }
        }

        public void SetColor(string name, Color value)
        {
            if (CheckRender())
            {
                m_Block.SetColor(name, value);
                m_Renderer.SetPropertyBlock(m_Block);
            }
        }

        public void Clear()
        {
            // The block is emptied even if the renderer is gone; passing null removes the
            // overrides so the material's own values show again.
            m_Block.Clear();
            if (CheckRender())
            {
                m_Renderer.SetPropertyBlock(null);
            }
        }
    }
}
