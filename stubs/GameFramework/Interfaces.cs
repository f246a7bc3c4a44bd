// Stand-in for GameFramework's entity, UI, sound, localization, object pool and data table contracts (replacement for GameFramework).
namespace GameFramework.Entity
{
    public interface IEntity
    {
        int Id { get; }

        string EntityAssetName { get; }

        object Handle { get; }

        IEntityGroup EntityGroup { get; }
    }

    public interface IEntityGroupHelper
    {
    }

    public interface IEntityGroup
    {
        string Name { get; }

        int EntityCount { get; }

        IEntityGroupHelper Helper { get; }

        bool HasEntity(int entityId);

        IEntity GetEntity(int entityId);

        IEntity[] GetAllEntities();
    }
}

namespace GameFramework.UI
{
    public interface IUIGroup
    {
        string Name { get; }

        int Depth { get; }

        bool Pause { get; }

        int UIFormCount { get; }

        IUIForm CurrentUIForm { get; }

        bool HasUIForm(int serialId);

        bool HasUIForm(string uiFormAssetName);

        IUIForm GetUIForm(int serialId);

        IUIForm[] GetAllUIForms();
    }

    public interface IUIForm
    {
        int SerialId { get; }

        string UIFormAssetName { get; }

        object Handle { get; }

        IUIGroup UIGroup { get; }

        int DepthInUIGroup { get; }
    }
}

namespace GameFramework.Sound
{
    public sealed class PlaySoundParams
    {
        public PlaySoundParams()
        {
            Time = 0f;
            MuteInSoundGroup = false;
            Loop = false;
            Priority = 0;
            VolumeInSoundGroup = 1f;
            Pitch = 1f;
            SpatialBlend = 0f;
        }

        public float Time { get; set; }

        public bool MuteInSoundGroup { get; set; }

        public bool Loop { get; set; }

        public int Priority { get; set; }

        public float VolumeInSoundGroup { get; set; }

        public float Pitch { get; set; }

        public float SpatialBlend { get; set; }
    }
}

namespace GameFramework.Localization
{
    /// <summary>
    /// Localized strings by key, filled by a localization helper's ParseDictionary.
    /// </summary>
    public interface ILocalizationManager
    {
        int DictionaryCount { get; }

        string GetString(string key);

        bool HasRawString(string key);

        string GetRawString(string key);

        bool AddRawString(string key, string value);
    }
}

namespace GameFramework.ObjectPool
{
    /// <summary>
    /// Object pools are not used by the game; the namespace is imported.
    /// </summary>
    public interface IObjectPoolManager
    {
    }
}

namespace GameFramework.DataTable
{
    /// <summary>
    /// Data tables are not used by the game; the namespace is imported.
    /// </summary>
    public interface IDataTableManager
    {
    }
}
