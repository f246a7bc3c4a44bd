// Stand-in for FairyGUI's FairyGUI.Utils namespace (replacement for the FairyGUI library).
namespace FairyGUI.Utils
{
    /// <summary>Small helpers of the UI library.</summary>
    public static class ToolSet
    {
        public static float Clamp01(float value)
        {
            return value < 0 ? 0 : value > 1 ? 1 : value;
        }
    }
}
