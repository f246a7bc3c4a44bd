// Stand-in for UnityEngine's immediate-mode GUI (replacement for the Unity engine): nothing is drawn.
namespace UnityEngine
{
    public class GUISkin : Object
    {
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly float m_Value;

        internal GUILayoutOption(string kind, float value)
        {
            m_Kind = kind;
            m_Value = value;
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
    }

    public static class GUILayout
    {
        // No pointer reaches the immediate-mode GUI, so a button is never clicked.
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }
    }
}
