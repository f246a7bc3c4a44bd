using System;
using System.IO;
using FairyGUI;
using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// The assets of a UI prefab: its FairyGUI package (PackagePath, added on first use) and the
    /// other assets it lists (AssetPaths: Resources paths separated by ';').
    /// </summary>
    public class UIAssets : MonoBehaviour
    {
        public string PackagePath = string.Empty;
        public string AssetPaths = string.Empty;

        private UIPackage m_Package;

        public UIPackage Package
        {
            get
            {
                if (m_Package == null)
                {
                    m_Package = UIPackage.AddPackage(PackagePath);
                }
                return m_Package;
            }
        }

        public object GetAsset(Type type, string name)
        {
            foreach (string path in AssetPaths.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                if (Path.GetFileName(path) == name)
                {
                    return Resources.Load(path, type);
                }
            }
            return null;
        }
    }
}
