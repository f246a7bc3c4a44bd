// Stand-in for UnityEngine's materials, shaders and textures (replacement for the Unity engine): they hold the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        DefaultHDR = 9
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public bool isSupported { get; set; } = true;
        public int maximumLOD { get; set; } = int.MaxValue;

        internal Shader(string name)
        {
            m_Name = name;
        }

        public static Shader Find(string name)
        {
            // Any non-empty name gives a new shader here, unlike Unity, which returns null when no
            // shader of that name is found.
            return string.IsNullOrEmpty(name) ? null : new Shader(name);
        }
    }

    public class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }

        public void WarmUp()
        {
            isWarmedUp = true;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            m_Name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInt(string name, int value) { m_Floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color v) ? v : default(Color); }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : default(Vector4); }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture v) ? v : null; }

        /// <summary>
        /// This is true only for names a value was set for. Unity answers from the properties the
        /// shader declares.
        /// </summary>
        public bool HasProperty(string name)
        {
            return m_Floats.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
        }

        internal override Object CloneObject()
        {
            Material copy = (Material)base.CloneObject();
            copy.CopyPropertiesFromMaterial(this);
            return copy;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            format = textureFormat;
            m_Pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                m_Pixels[y * width + x] = color;
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        // Nothing is rendered, so the pixels read back from the active render target are its clear colour (transparent black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.clear);
                }
            }
        }

        /// <summary>
        /// Does nothing here, since the pixels live only in managed memory. Unity uploads them to
        /// the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // A real PNG of the texture's pixels.
        public byte[] EncodeToPNG()
        {
            using (MemoryStream raw = new MemoryStream())
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    raw.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = m_Pixels[y * width + x];
                        raw.WriteByte(c.r);
                        raw.WriteByte(c.g);
                        raw.WriteByte(c.b);
                        raw.WriteByte(c.a);
                    }
                }
                byte[] compressed;
                using (MemoryStream z = new MemoryStream())
                {
                    using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                    {
                        raw.Position = 0;
                        raw.CopyTo(zs);
                    }
                    compressed = z.ToArray();
                }
                using (MemoryStream png = new MemoryStream())
                {
                    png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                    byte[] ihdr = new byte[13];
                    WriteBE(ihdr, 0, (uint)width);
                    WriteBE(ihdr, 4, (uint)height);
                    ihdr[8] = 8;
                    ihdr[9] = 6;
                    Chunk(png, "IHDR", ihdr);
                    Chunk(png, "IDAT", compressed);
                    Chunk(png, "IEND", new byte[0]);
                    return png.ToArray();
                }
            }
        }

        private static void WriteBE(byte[] b, int offset, uint v)
        {
            b[offset] = (byte)(v >> 24);
            b[offset + 1] = (byte)(v >> 16);
            b[offset + 2] = (byte)(v >> 8);
            b[offset + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Buffer.BlockCopy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteBE(crc, 0, Crc32(body));
            s.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return ~crc;
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
        private bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
        {
            for (int i = 0; i < s_Pool.Count; i++)
            {
                RenderTexture rt = s_Pool[i];
                if (rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format && rt.antiAliasing == Math.Max(1, antiAliasing))
                {
                    s_Pool.RemoveAt(i);
                    return rt;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format) { antiAliasing = Math.Max(1, antiAliasing) };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Pool.Contains(temp))
            {
                s_Pool.Add(temp);
            }
        }

        public bool Create()
        {
            m_Created = true;
            return true;
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        public void Release()
        {
            m_Created = false;
        }

        public void DiscardContents()
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// None of the Blit overloads draws anything here, so the destination is left as it was.
        /// Unity renders the source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
        }

        public static void ExecuteCommandBuffer(Rendering.CommandBuffer buffer)
        {
        }
    }
}
