/*
 * Version descriptor deserialized from the JSON the update procedure downloads. It supplies the
 * internal resource version, the version list's lengths and hash codes, the update URLs tried in
 * rotation and the app update settings.
 */
namespace Game.Runtime
{
    public class ResourceVersionInfo
    {
        public ResourceVersionInfo()
        {
        }

        public string LatestGameVersion
        {
            get;
            set;
        }

        public int InternalResourceVersion
        {
            get;
            set;
        }

        public int VersionListLength
        {
            get;
            set;
        }

        public int VersionListHashCode
        {
            get;
            set;
        }

        public int VersionListZipLength
        {
            get;
            set;
        }

        public int VersionListZipHashCode
        {
            get;
            set;
        }

        /// <summary>
        /// 首選檢查更新地址
        /// </summary>
        public string[] UpdateUrl
        {
            get;
            set;
        }

        public string AlternateUpdateUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Format template: the update procedure fills {0} with the SDK agent and {1} with the
        /// channel.
        /// </summary>
        public string AppUpdateUrl
        {
            get;
            set;
        }

        public bool ForceUpdateApp
        {
            get;
            set;
        }
    }
}
