// Stand-in for UnityEngine's immediate-mode GUI (replacement for the Unity engine): nothing is drawn.
using System.Collections.Generic;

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

        // the texts of the buttons and labels of the last frame's OnGUI (the host reads them as Engine.GuiTexts)
        internal static readonly List<string> s_Texts = new List<string>();
    }

    public static class GUILayout
    {
        // No pointer reaches the immediate-mode GUI, so a button is never clicked.
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.s_Texts.Add(text);
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.s_Texts.Add(text);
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
