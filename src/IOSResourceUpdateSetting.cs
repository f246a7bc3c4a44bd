/*
 * iOS variant of the resource update settings asset, holding the shared update fields plus a
 * cached static Instance and the asset's project path.
 */
using UnityEngine;

public class IOSResourceUpdateSetting : BaseResourceUpdateSetting
{
        private static IOSResourceUpdateSetting _instance;

        public static IOSResourceUpdateSetting Instance
        {
                get
                {
                        return _instance;
                }
        }

        static string assetPath = "Assets/Game/Configs/IOSResourceUpdateSetting.asset";
}
