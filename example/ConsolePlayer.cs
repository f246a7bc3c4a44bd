// The host's part: the player at the console. Prints the loading screen's texts when they change and answers
// its OK and Yes/No boxes through their own buttons: an empty line or "y" is OK / Yes, "n" is No; end of input quits.
using System;
using FairyGUI;
using Game.Runtime;
using UnityEngine;

namespace Example
{
    public class ConsolePlayer : MonoBehaviour
    {
        private string m_Shown;

        private void Update()
        {
            if (LoadingUILogic.Instance == null || LoadingUILogic.Instance.MainWin == null)
            {
                return;
            }
            GComponent main = LoadingUILogic.Instance.MainWin.asCom;
            GProgressBar progress = main.GetChild("progress").asProgress;
            GObject speed = main.GetChild("speed");
            string shown = main.GetChild("ver").text + " | " + main.GetChild("title").text + " " + progress.value + "/" + progress.max
                + (speed.visible ? " " + speed.text : string.Empty);
            if (shown != m_Shown)
            {
                m_Shown = shown;
                Console.WriteLine("[loading] " + shown);
            }
            Answer(main.GetChild("okBox").asCom, "btnOK", "btnOK", "[Enter: OK]");
            Answer(main.GetChild("yesNoBox").asCom, "btnYes", "btnNo", "[y/n]");
        }

        private static void Answer(GComponent box, string yesButton, string noButton, string prompt)
        {
            if (!box.visible)
            {
                return;
            }
            Console.WriteLine("[box] " + box.GetChild("msg").text + " " + prompt);
            string answer = Console.ReadLine();
            if (answer == null)
            {
                Application.Quit();
                return;
            }
            answer = answer.Trim().ToLowerInvariant();
            if (answer.Length == 0 || answer == "y")
            {
                box.GetChild(yesButton).onClick.Call();
            }
            else if (answer == "n")
            {
                box.GetChild(noButton).onClick.Call();
            }
        }
    }
}
