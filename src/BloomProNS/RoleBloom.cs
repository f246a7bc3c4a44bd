/*
 * Declares a lazily created generic singleton base and a camera post-effect that puts a glow
 * around one target object. RoleBloom draws every renderer under the target into a downscaled mask
 * through a command buffer. It then blurs that mask with alternating vertical and horizontal
 * passes and composites the result over the camera image. The mask and command buffer are rebuilt
 * whenever TargetObject is assigned, which ProcessGlobalLOD does on Start and on quality changes
 * when shader LOD is at least 200. Until materials, mask and command buffer all exist,
 * OnRenderImage only copies the image.
 */
using UnityEngine;
namespace BloomProNS
{
    /// <summary>
    /// Instance builds the one T with new() on first read and returns that same object afterwards;
    /// T keeps its own public parameterless constructor, so other instances can still be made
    /// directly.
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        static T instance;
        protected Singleton() { }
        /// <summary>
        /// Because T is constrained to class, == here compares references, so any == overload
        /// declared by T is not used by the null check in Instance.
        /// </summary>
        static bool Compare<T>(T x, T y) where T : class
        {
            return x == y;
        }

        public static T Instance
        {
            get
            {
                if (Compare(instance, null))
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}

namespace Game.Runtime
{
    [ExecuteInEditMode]
    public class RoleBloom : PostEffectsBase
    {
        RenderTexture renderTexture;
        UnityEngine.Rendering.CommandBuffer commandBuffer;
        Material outlineMaterial;
        Material blurMat;

        public Shader blurShader;
        public Shader outlineShader;
        public GameObject _targetObject;

        /// <summary>
        /// Distance written into _offsets for each blur pass: vertical passes use (0, samplerScale)
        /// and horizontal passes use (samplerScale, 0).
        /// </summary>
        public float samplerScale = 1.0f;
        /// <summary>
        /// Used as a right shift on screen and source size: 1 halves both sides (1920x1080 becomes
        /// 960x540), and 2 quarters them (480x270).
        /// </summary>
        public int downSample = 1;
        /// <summary>
        /// Number of extra vertical-plus-horizontal blur rounds after the first one in
        /// OnRenderImage; with 1 the mask is blurred twice in each direction.
        /// </summary>
        int iteration = 1;


        [Range(0.0f, 10.0f)]
        public float strength = 3.0f;
        [Range(0.0f, 1.0f)]
        public float mix = 0.5f;
        public Color bloomColor = Color.green;
        /// <summary>
        /// Materials are built only when both shaders are assigned; otherwise they stay null here
        /// and OnRenderImage copies the image unchanged.
        /// </summary>
        private void Awake()
        {
            if (outlineShader == null)
            {
                return;
            }


            if (blurShader == null)
            {
                return;
            }

            InitMaterials();
        }

        void Start()
        {
            base.Start();
            // Shader LOD below 200 disables the component, so Unity stops calling OnRenderImage;
            // at 200 or above it is enabled.
            if (Shader.globalMaximumLOD < 200)
            {
                enabled = false;
            }
            else
            {
                enabled = true;
            }

            ProcessGlobalLOD();
        }

        /// <summary>
        /// Gives back the mask texture and command buffer and destroys the materials made here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (renderTexture != null)
            {
                RenderTexture.ReleaseTemporary(renderTexture);
                renderTexture = null;
            }

            if (commandBuffer != null)
            {
                commandBuffer.Release();
                commandBuffer = null;
            }

            if (outlineMaterial != null)
            {
                DestroyImmediate(outlineMaterial);
            }

            if (blurMat != null)
            {
                DestroyImmediate(blurMat);
            }
        }

        public override void OnQualityChange(object sender, GameFramework.Event.GameEventArgs e)
        {
            base.OnQualityChange(sender, e);

            ProcessGlobalLOD();
        }

        private void ProcessGlobalLOD()
        {
            if (Shader.globalMaximumLOD < 200)
            {
                // Below LOD 200 only MSAA is turned off; the existing mask and command buffer are
                // left as they are.
                _camera.allowMSAA = false;
            }
            else
            {
                _camera.allowMSAA = true;

                if (_targetObject != null)
                {
                    // Reassigning the same object rebuilds the mask and command buffer at the
                    // current screen size and antialiasing setting.
                    this.TargetObject = _targetObject;
                }
            }
        }

        private void InitMaterials()
        {
            if (outlineMaterial == null)
            {
                outlineMaterial = new Material(outlineShader);
                // HideAndDontSave keeps these materials out of the hierarchy and out of scene
                // saves and unloads, so OnDestroy has to destroy them explicitly.
                outlineMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            if (blurMat == null)
            {
                blurMat = new Material(blurShader);
                blurMat.hideFlags = HideFlags.HideAndDontSave;
            }
        }



        public GameObject TargetObject
        {
            set
            {
                _targetObject = value;

                // The old mask is released before the enabled check, so a disabled effect ends up
                // with no mask and OnRenderImage takes its copy-only branch.
                if (renderTexture != null)
                {
                    RenderTexture.ReleaseTemporary(renderTexture);
                    renderTexture = null;
                }

                if (!enabled)
                {
                    return;
                }

                // With antialiasing off the mask is single-sampled; otherwise it gets the same
                // sample count as QualitySettings, for example 4.
                if (QualitySettings.antiAliasing == 0)
                {
                    renderTexture = RenderTexture.GetTemporary(Screen.width >> downSample, Screen.height >> downSample, 0);
                }
                else
                {
                    renderTexture = RenderTexture.GetTemporary(Screen.width >> downSample, Screen.height >> downSample, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default, QualitySettings.antiAliasing);
                }




                if (commandBuffer != null)
                {
                    commandBuffer.Release();
                    commandBuffer = null;
                }

                Renderer[] renderers = _targetObject.GetComponentsInChildren<Renderer>();

                // A target with no renderers leaves commandBuffer null, which also sends
                // OnRenderImage down its copy-only branch.
                if (renderers.Length > 0)
                {
                    commandBuffer = new UnityEngine.Rendering.CommandBuffer();
                    commandBuffer.SetRenderTarget(renderTexture);
                    // Clearing to black first means only pixels covered by the target's renderers
                    // hold the outline color in the mask.
                    commandBuffer.ClearRenderTarget(true, true, Color.black);

                    InitMaterials();

                    foreach (Renderer renderer in renderers)
                    {
                        commandBuffer.DrawRenderer(renderer, outlineMaterial);

                    }
                }
            }


            get
            {
                return _targetObject;
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (blurMat && renderTexture && outlineMaterial && commandBuffer != null && _targetObject != null)
            {


                // The color must be set before the command buffer executes, because the buffer
                // draws with outlineMaterial.
                outlineMaterial.SetColor("_OutLineColor", bloomColor);

                // Executes immediately, so the mask is redrawn every frame from the renderers'
                // current positions.
                UnityEngine.Graphics.ExecuteCommandBuffer(commandBuffer);

                RenderTexture rt1 = RenderTexture.GetTemporary(source.width >> (downSample), source.height >> (downSample), 0);
                RenderTexture rt2 = RenderTexture.GetTemporary(source.width >> (downSample), source.height >> (downSample), 0);

                blurMat.SetVector("_offsets", new Vector4(0, samplerScale, 0, 0));
                // First blur round: mask vertically into rt1, then rt1 horizontally into rt2,
                // leaving the blurred mask in rt2.
                Graphics.Blit(renderTexture, rt1, blurMat, 0);
                blurMat.SetVector("_offsets", new Vector4(samplerScale, 0, 0, 0));
                Graphics.Blit(rt1, rt2, blurMat, 0);

                // Tells the GPU the old contents of rt1 need not be preserved before it is
                // overwritten.
                rt1.DiscardContents();

                for (int i = 0; i < iteration; i++)
                {
                    blurMat.SetVector("_offsets", new Vector4(0, samplerScale, 0, 0));
                    Graphics.Blit(rt2, rt1, blurMat, 0);
                    rt2.DiscardContents();
                    blurMat.SetVector("_offsets", new Vector4(samplerScale, 0, 0, 0));
                    Graphics.Blit(rt1, rt2, blurMat, 0);
                    rt1.DiscardContents();
                }

                blurMat.SetFloat("_Mix", mix);
                blurMat.SetTexture("_BlurTex", rt2);
                // Pass 1 reads the unblurred mask as its main texture and rt2 as _BlurTex,
                // weighted by _Mix, and writes into rt1.
                Graphics.Blit(renderTexture, rt1, blurMat, 1);

                blurMat.SetTexture("_BlurTex", rt1);
                blurMat.SetFloat("_Strength", strength);
                // Pass 2 draws the camera image with rt1 as _BlurTex and _Strength into the
                // destination; both temporaries are then released, every frame.
                Graphics.Blit(source, destination, blurMat, 2);

                RenderTexture.ReleaseTemporary(rt1);
                RenderTexture.ReleaseTemporary(rt2);
            }
            else
            {
                UnityEngine.Graphics.Blit(source, destination);
            }
        }
    }
}
