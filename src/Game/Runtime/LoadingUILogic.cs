using System;
using FairyGUI;
using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// The native loading screen ("loading_1000"). Its Main component holds the texts "ver",
    /// "title" and "speed", the progress bar "progress", and the boxes "okBox" (msg, btnOK) and
    /// "yesNoBox" (msg, btnYes, btnNo). Instance exists while the screen does.
    /// </summary>
    public class LoadingUILogic : UINativeLogic
    {
        public static LoadingUILogic Instance { get; private set; }

        private bool m_ShowSpeed;
        private double m_SpeedValue;
        private float m_SpeedTime;

        private GComponent Main
        {
            get { return MainWin.asCom; }
        }

        public bool IsShowSpeed
        {
            set
            {
                // Resets the speed baseline: the first reading after this counts value from 0 and
                // waits at least 1 s.
                m_ShowSpeed = value;
                m_SpeedValue = 0;
                m_SpeedTime = Time.realtimeSinceStartup;
                Main.GetChild("speed").visible = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // The newest screen replaces any earlier Instance.
            Instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Instance is cleared only if it still points here, so destroying an older screen does
            // not drop a newer one.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void SetVer(string text)
        {
            Main.GetChild("ver").text = text;
        }

        public void SetProgress(string title, double value, double max, ProgressTitleType titleType = ProgressTitleType.Percent)
        {
            Main.GetChild("title").text = title;
            GProgressBar bar = Main.GetChild("progress").asProgress;
            bar.titleType = titleType;
            bar.max = max;
            bar.value = value;
            float now = Time.realtimeSinceStartup;
            // The speed label changes at most once a second; calls in between only move the bar.
            if (m_ShowSpeed && now - m_SpeedTime >= 1f)
            {
                // Bytes per second since the last shown speed.
                double speed = (value - m_SpeedValue) / (now - m_SpeedTime);
                // E.g. 2,097,152 bytes in 2 s give 1,048,576 B/s, shown as "1024.0 KB/s".
                Main.GetChild("speed").text = (speed / 1024).ToString("F1") + " KB/s";
                m_SpeedValue = value;
                m_SpeedTime = now;
            }
        }

        public void OKBox(string message, Action onOk)
        {
            GComponent box = Main.GetChild("okBox").asCom;
            box.GetChild("msg").text = message;
            box.visible = true;
            // Set replaces any earlier handler, so a second call before a click drops the first
            // callback.
            box.GetChild("btnOK").onClick.Set(() =>
            {
                // Hidden before the callback runs, so the callback may show the box again.
                box.visible = false;
                if (onOk != null)
                {
                    onOk();
                }
            });
        }

        public void YesNOBox(string message, Action<bool> onResult)
        {
            GComponent box = Main.GetChild("yesNoBox").asCom;
            box.GetChild("msg").text = message;
            box.visible = true;
            box.GetChild("btnYes").onClick.Set(() => Answer(box, onResult, true));
            box.GetChild("btnNo").onClick.Set(() => Answer(box, onResult, false));
        }

        private static void Answer(GComponent box, Action<bool> onResult, bool yes)
        {
            // Same order as OKBox: hide first, then report; a null onResult just closes the box.
            box.visible = false;
            if (onResult != null)
            {
                onResult(yes);
            }
        }
    }
}
