/*
 * Serializable data that names a window and a component, plus pairs of variable and component
 * names.
 */
using System;
using UnityEngine;
using FairyGUI;

namespace Game.Runtime
{
    [Serializable]
    public class Injection
    {
        public string VariableName;
        public string ComponentName;
    }

    [Serializable]
    public class UIInjection
    {
        public string WindowName = string.Empty;
        public string ComponentName = string.Empty;
        public Injection[] injections;
    }
}
