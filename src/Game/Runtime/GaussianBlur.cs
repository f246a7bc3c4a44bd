using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// Blurs the image of the camera it sits on. The blurred background is kept until Refresh
    /// asks for a new one, so the UI drawn over it does not have to be blurred every frame.
    /// </summary>
    public class GaussianBlur : PostEffectBase
    {
        public float blurSpread = 1f;
        public int iterations = 2;
        public int downSample = 2;

        private RenderTexture m_Blurred;

        private void Awake()
        {
            // UILogic adds this at run time, where no shader has been assigned.
            if (shader == null)
            {
                shader = Shader.Find("Hidden/GaussianBlur");
            }
        }

        public void Refresh()
        {
            if (m_Blurred != null)
            {
                RenderTexture.ReleaseTemporary(m_Blurred);
                m_Blurred = null;
            }
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (_Material == null)
            {
                Graphics.Blit(source, destination);
                return;
            }
            if (m_Blurred == null)
            {
                int width = source.width / downSample;
                int height = source.height / downSample;
                m_Blurred = RenderTexture.GetTemporary(width, height, 0);
                Graphics.Blit(source, m_Blurred);
                for (int i = 0; i < iterations; i++)
                {
                    _Material.SetFloat("_BlurSize", 1f + i * blurSpread);
                    RenderTexture buffer = RenderTexture.GetTemporary(width, height, 0);
                    Graphics.Blit(m_Blurred, buffer, _Material, 0);
                    Graphics.Blit(buffer, m_Blurred, _Material, 1);
                    RenderTexture.ReleaseTemporary(buffer);
                }
            }
            Graphics.Blit(m_Blurred, destination);
        }

        private void OnDisable()
        {
            Refresh();
        }
    }

    /// <summary>
    /// Keeps its object out of the background blur of the camera it is bound to: UpdateCamera
    /// makes that camera's GaussianBlur take a new background after the object has changed.
    /// </summary>
    public class ExceptGaussianBlur : MonoBehaviour
    {
        private Camera m_Camera;

        public void SetCamera(Camera camera)
        {
            m_Camera = camera;
            UpdateCamera();
        }

        public void UpdateCamera()
        {
            GaussianBlur blur = m_Camera != null ? m_Camera.GetComponent<GaussianBlur>() : null;
            if (blur != null)
            {
                blur.Refresh();
            }
        }
    }
}
