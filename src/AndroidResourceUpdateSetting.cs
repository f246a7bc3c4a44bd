/*
 * Android resource update settings asset; Instance returns the cached static field, and assetPath
 * holds the asset's project location.
 */
using UnityEngine;

public class AndroidResourceUpdateSetting : BaseResourceUpdateSetting
{
    private static AndroidResourceUpdateSetting _instance;

    public static AndroidResourceUpdateSetting Instance
    {
        get
        {
            return _instance;
        }
    }

    static string assetPath = "Assets/Game/Configs/AndroidResourceUpdateSetting.asset";
}
