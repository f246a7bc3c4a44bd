using UnityEngine;

/// <summary>
/// ScriptableObject base for the per-platform update settings. Each platform subclass adds only a
/// static instance and its asset path.
/// </summary>
public  class BaseResourceUpdateSetting : ScriptableObject
{
        /// <summary>
        /// 主線檢查地址
        /// </summary>

        public string[] UpdateUrl;

        /// <summary>
        ///  app byd檢查地址
        /// </summary>
        public string HistortyUrl = "";


        /// <summary>
        /// app 
        /// </summary>
        public string AppUpdateUrl = "";

        /// <summary>
        /// 強制更新app
        /// </summary>
        public bool ForceUpdateApp = true;

}
