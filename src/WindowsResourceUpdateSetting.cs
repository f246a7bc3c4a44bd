/*
 * Windows variant of the resource update settings asset, holding the shared update fields plus a
 * cached static Instance and the asset's project path.
 */
using UnityEngine;

public class WindowsResourceUpdateSetting : BaseResourceUpdateSetting
{
        private static WindowsResourceUpdateSetting _instance;

        public static WindowsResourceUpdateSetting Instance
        {
                get
                {
                        return _instance;
                }
        }

        static string assetPath = "Assets/Game/Configs/WindowsResourceUpdateSetting.asset";
}
