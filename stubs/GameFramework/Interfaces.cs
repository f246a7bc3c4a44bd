// Stand-in for GameFramework's entity, UI, sound, localization, object pool and data table contracts (replacement for GameFramework).
namespace GameFramework.Entity
{
    public interface IEntity
    {
        int Id { get; }

        object Handle { get; }
    }

    public interface IEntityGroupHelper
    {
    }

    public interface IEntityGroup
    {
        string Name { get; }

        IEntityGroupHelper Helper { get; }

        IEntity[] GetAllEntities();
    }
}

namespace GameFramework.UI
{
    public interface IUIGroup
    {
        string Name { get; }

        bool HasUIForm(int serialId);

        IUIForm[] GetAllUIForms();
    }

    public interface IUIForm
    {
        int SerialId { get; }

        string UIFormAssetName { get; }
    }
}

namespace GameFramework.Sound
{
    public sealed class PlaySoundParams
    {
        public bool Loop { get; set; }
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
