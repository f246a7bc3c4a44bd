// Stand-in for UnityEngine.Rendering's CommandBuffer (replacement for the Unity engine): records the commands, draws nothing.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        public CommandBuffer()
        {
        }

        public string name { get; set; } = string.Empty;

        // the recorded commands, e.g. "SetRenderTarget", "ClearRenderTarget", "DrawRenderer"
        public List<string> commands { get; } = new List<string>();

        /// <summary>
        /// This counts the recorded commands, unlike Unity, where sizeInBytes is the buffer's size
        /// in bytes.
        /// </summary>
        public int sizeInBytes
        {
            get { return commands.Count; }
        }

        public void Clear()
        {
            commands.Clear();
        }

        public void SetRenderTarget(RenderTexture rt)
        {
            commands.Add("SetRenderTarget");
        }

        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            commands.Add("ClearRenderTarget");
        }

        public void DrawRenderer(Renderer renderer, Material material)
        {
            commands.Add("DrawRenderer");
        }

        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass)
        {
            commands.Add("DrawRenderer");
        }

        public void Release()
        {
            commands.Clear();
        }
    }
}
