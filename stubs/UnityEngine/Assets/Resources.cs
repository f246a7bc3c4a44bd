// Stand-in for UnityEngine's Resources (replacement for the Unity engine): reads <AssetRoot>/Assets/Resources/<path>.<ext>.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Engine.AssetRoot, "Assets", "Resources");
            string full = Path.Combine(dir, path.Replace('\\', '/'));
            string folder = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            List<string> candidates = new List<string>();
            foreach (string f in Directory.GetFiles(folder, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add(f);
                }
            }
            candidates.Sort(StringComparer.Ordinal);
            foreach (string candidate in candidates)
            {
                Object asset = AssetFile.Load(candidate);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string dir = Path.Combine(Engine.AssetRoot, "Assets", "Resources", path);
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && AssetFile.Load(f) is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Does nothing here. Unity frees the asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
