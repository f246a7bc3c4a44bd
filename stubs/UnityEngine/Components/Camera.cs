// Stand-in for UnityEngine's Camera, Light and renderers (replacement for the Unity engine): they hold values and draw nothing.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool allowMSAA { get; set; } = true;
        public bool allowHDR { get; set; }
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth
        {
            // This stub has no viewport rect, so the size is always that of the whole target
            // texture or screen, where Unity gives the camera viewport's size in pixels.
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
        }

        // first enabled, active camera tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (GameObject go in SceneRegistry.AllSceneObjects())
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            float nx = pixelWidth > 0 ? pos.x / pixelWidth * 2f - 1f : 0f;
            float ny = pixelHeight > 0 ? pos.y / pixelHeight * 2f - 1f : 0f;
            if (orthographic)
            {
                Vector3 origin = t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize);
                return new Ray(origin + t.forward * nearClipPlane, t.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
            Vector3 dir = t.rotation * local;
            return new Ray(t.position + dir.normalized * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (orthographic)
            {
                return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth, (local.y / orthographicSize + 1f) * 0.5f * pixelHeight, local.z);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z == 0f ? 1e-6f : local.z;
            return new Vector3((local.x / (z * tan * aspect) + 1f) * 0.5f * pixelWidth, (local.y / (z * tan) + 1f) * 0.5f * pixelHeight, local.z);
        }

        // Renders once: the image effects on this camera get OnRenderImage.
        public void Render()
        {
            RenderPass.RenderCamera(this);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool m_Instanced;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set { m_SharedMaterials = value != null ? new[] { value } : new Material[0]; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // the renderer's own copy of its materials, made on first use
        public Material material
        {
            get
            {
                Material[] mats = materials;
                return mats.Length > 0 ? mats[0] : null;
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_SharedMaterials.Length; i++)
                    {
                        if (m_SharedMaterials[i] != null)
                        {
                            Material copy = new Material(m_SharedMaterials[i]);
                            copy.name = m_SharedMaterials[i].name + " (Instance)";
                            m_SharedMaterials[i] = copy;
                        }
                    }
                    m_Instanced = true;
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; m_Instanced = true; }
        }

        // the renderer keeps a copy of the block (null clears it)
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.CopyFrom(m_Block);
        }

        public bool HasPropertyBlock()
        {
            return !m_Block.isEmpty;
        }

        internal override void CopyBuiltinFrom(Component source)
        {
            Renderer r = (Renderer)source;
            m_Block.CopyFrom(r.m_Block);
            m_SharedMaterials = (Material[])r.m_SharedMaterials.Clone();
            enabled = r.enabled;
            sortingOrder = r.sortingOrder;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
