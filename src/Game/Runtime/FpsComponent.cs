/*
 * Optionally draws a frame-rate readout as an IMGUI button, fed each frame by an Fps counter that
 * exists only when m_ShowFps is still true after Awake.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public class FpsComponent : MonoBehaviour
    {
        private Fps m_Fps = null;

        [SerializeField]
        private bool m_ShowFps = false;

        [SerializeField]
        private GUISkin m_Skin = null;

        private void Awake()
        {
            if (m_ShowFps)
            {
                // With the inspector flag on, the readout survives only in non-debug builds; debug
                // builds turn it off here.
                m_ShowFps = !UnityEngine.Debug.isDebugBuild;
            }
        }

        private void Start()
        {
            if (m_ShowFps)
            {
                m_Fps = new Fps(0.5f);
            }
        }

        private void Update()
        {
            if (m_ShowFps)
            {
                // Both scaled and unscaled frame times are passed; m_Fps is non-null here because
                // Start created it under the same flag.
                m_Fps.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }

        private void OnGUI()
        {
            if (m_ShowFps)
            {
                GUI.skin = m_Skin;
                Color32 color = Color.white;
                // Color32 white formats as ffffffff, so the text renders as bold white rich text
                // with the rate to two decimals.
                string strText = string.Format("<color=#{0}{1}{2}{3}><b>FPS: {4}</b></color>",
                    color.r.ToString("x2"), color.g.ToString("x2"), color.b.ToString("x2"), color.a.ToString("x2"),
                    m_Fps.CurrentFps.ToString("F2"));
                GUILayout.Button(strText, new GUILayoutOption[]
                {
                    GUILayout.Width(140f),
                    GUILayout.Height(40f)
                });
            }
        }
    }
}
