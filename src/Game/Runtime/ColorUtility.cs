using System.Globalization;
using UnityEngine;

namespace Game.Runtime
{
    public static class ColorUtility
    {
        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA" (the '#' may be left out); alpha is 1 when not given.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            hex = hex.TrimStart('#');
            float r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
            float g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
            float b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
            float a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Tints every particle system under parentNode, inactive ones included.
        /// </summary>
        public static void ParticleColor(GameObject parentNode, string colorStr)
        {
            Color color = HexToColor(colorStr);
            foreach (ParticleSystem particle in parentNode.GetComponentsInChildren<ParticleSystem>(true))
            {
                ParticleSystem.MainModule main = particle.main;
                main.startColor = color;
            }
        }
    }
}
