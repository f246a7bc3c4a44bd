// Stand-in for UnityGameFramework.Runtime's SettingComponent, SettingHelperBase and DefaultSettingHelper (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public abstract class SettingHelperBase : MonoBehaviour
    {
        public abstract int Count { get; }

        public abstract bool Load();

        public abstract bool Save();

        public abstract string[] GetAllSettingNames();

        public abstract bool HasSetting(string settingName);

        public abstract bool RemoveSetting(string settingName);

        public abstract void RemoveAllSettings();

        public abstract bool GetBool(string settingName);

        public abstract bool GetBool(string settingName, bool defaultValue);

        public abstract void SetBool(string settingName, bool value);

        public abstract int GetInt(string settingName);

        public abstract int GetInt(string settingName, int defaultValue);

        public abstract void SetInt(string settingName, int value);

        public abstract float GetFloat(string settingName);

        public abstract float GetFloat(string settingName, float defaultValue);

        public abstract void SetFloat(string settingName, float value);

        public abstract string GetString(string settingName);

        public abstract string GetString(string settingName, string defaultValue);

        public abstract void SetString(string settingName, string value);

        public abstract object GetObject(Type objectType, string settingName);

        public abstract object GetObject(Type objectType, string settingName, object defaultObj);

        public abstract void SetObject(string settingName, object obj);
    }

    /// <summary>
    /// Settings as text values kept in memory; Load/Save read and write them as JSON in
    /// persistentDataPath/GameFrameworkSetting.dat. Objects are stored as their JSON.
    /// </summary>
    public class DefaultSettingHelper : SettingHelperBase
    {
        private const string SettingFileName = "GameFrameworkSetting.dat";
        private readonly SortedDictionary<string, string> m_Settings = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, SettingFileName); }
        }

        public override int Count
        {
            get { return m_Settings.Count; }
        }

        public override bool Load()
        {
            try
            {
                m_Settings.Clear();
                if (!File.Exists(FilePath))
                {
                    return true;
                }
                Dictionary<string, string> settings = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FilePath));
                foreach (KeyValuePair<string, string> pair in settings)
                {
                    m_Settings[pair.Key] = pair.Value;
                }
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("Load settings failure with exception '" + exception + "'.");
                return false;
            }
        }

        public override bool Save()
        {
            try
            {
                string directory = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllText(FilePath, LitJson.JsonMapper.ToJson(new Dictionary<string, string>(m_Settings)));
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("Save settings failure with exception '" + exception + "'.");
                return false;
            }
        }

        public override string[] GetAllSettingNames()
        {
            return new List<string>(m_Settings.Keys).ToArray();
        }

        public override bool HasSetting(string settingName)
        {
            return settingName != null && m_Settings.ContainsKey(settingName);
        }

        public override bool RemoveSetting(string settingName)
        {
            return settingName != null && m_Settings.Remove(settingName);
        }

        public override void RemoveAllSettings()
        {
            m_Settings.Clear();
        }

        public override bool GetBool(string settingName)
        {
            return GetBool(settingName, false);
        }

        public override bool GetBool(string settingName, bool defaultValue)
        {
            string value;
            if (!TryGet(settingName, out value))
            {
                return defaultValue;
            }
            bool result;
            int number;
            return bool.TryParse(value, out result) ? result : int.TryParse(value, out number) ? number != 0 : defaultValue;
        }

        public override void SetBool(string settingName, bool value)
        {
            Set(settingName, value ? "true" : "false");
        }

        public override int GetInt(string settingName)
        {
            return GetInt(settingName, 0);
        }

        public override int GetInt(string settingName, int defaultValue)
        {
            string value;
            int result;
            return TryGet(settingName, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public override void SetInt(string settingName, int value)
        {
            Set(settingName, value.ToString(CultureInfo.InvariantCulture));
        }

        public override float GetFloat(string settingName)
        {
            return GetFloat(settingName, 0f);
        }

        public override float GetFloat(string settingName, float defaultValue)
        {
            string value;
            float result;
            return TryGet(settingName, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public override void SetFloat(string settingName, float value)
        {
            Set(settingName, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public override string GetString(string settingName)
        {
            return GetString(settingName, null);
        }

        public override string GetString(string settingName, string defaultValue)
        {
            string value;
            return TryGet(settingName, out value) ? value : defaultValue;
        }

        public override void SetString(string settingName, string value)
        {
            Set(settingName, value);
        }

        public override object GetObject(Type objectType, string settingName)
        {
            return GetObject(objectType, settingName, null);
        }

        public override object GetObject(Type objectType, string settingName, object defaultObj)
        {
            if (objectType == null)
            {
                throw new GameFrameworkException("Object type is invalid.");
            }
            string value;
            return TryGet(settingName, out value) && value != null ? Utility.Json.ToObject(objectType, value) : defaultObj;
        }

        public override void SetObject(string settingName, object obj)
        {
            Set(settingName, Utility.Json.ToJson(obj));
        }

        private bool TryGet(string settingName, out string value)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                throw new GameFrameworkException("Setting name is invalid.");
            }
            return m_Settings.TryGetValue(settingName, out value);
        }

        private void Set(string settingName, string value)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                throw new GameFrameworkException("Setting name is invalid.");
            }
            m_Settings[settingName] = value;
        }
    }

    /// <summary>
    /// Settings through a DefaultSettingHelper: loaded when the component wakes, saved after every frame that
    /// changed them and at shutdown.
    /// </summary>
    public sealed class SettingComponent : GameFrameworkComponent
    {
        private SettingHelperBase m_SettingHelper;
        private bool m_Dirty;

        public int Count
        {
            get { return m_SettingHelper.Count; }
        }

        protected override void Awake()
        {
            base.Awake();
            GameObject helper = new GameObject("Setting Helper");
            helper.transform.SetParent(transform);
            m_SettingHelper = helper.AddComponent<DefaultSettingHelper>();
            m_SettingHelper.Load();
            ComponentModule<SettingComponent>.Register(0, OnFrameworkUpdate, () => Save());
        }

        public bool Load()
        {
            m_Dirty = false;
            return m_SettingHelper.Load();
        }

        public bool Save()
        {
            m_Dirty = false;
            return m_SettingHelper.Save();
        }

        public string[] GetAllSettingNames() { return m_SettingHelper.GetAllSettingNames(); }

        public bool HasSetting(string settingName) { return m_SettingHelper.HasSetting(settingName); }

        public bool RemoveSetting(string settingName) { m_Dirty = true; return m_SettingHelper.RemoveSetting(settingName); }

        public void RemoveAllSettings() { m_Dirty = true; m_SettingHelper.RemoveAllSettings(); }

        public bool GetBool(string settingName) { return m_SettingHelper.GetBool(settingName); }

        public bool GetBool(string settingName, bool defaultValue) { return m_SettingHelper.GetBool(settingName, defaultValue); }

        public void SetBool(string settingName, bool value) { m_Dirty = true; m_SettingHelper.SetBool(settingName, value); }

        public int GetInt(string settingName) { return m_SettingHelper.GetInt(settingName); }

        public int GetInt(string settingName, int defaultValue) { return m_SettingHelper.GetInt(settingName, defaultValue); }

        public void SetInt(string settingName, int value) { m_Dirty = true; m_SettingHelper.SetInt(settingName, value); }

        public float GetFloat(string settingName) { return m_SettingHelper.GetFloat(settingName); }

        public float GetFloat(string settingName, float defaultValue) { return m_SettingHelper.GetFloat(settingName, defaultValue); }

        public void SetFloat(string settingName, float value) { m_Dirty = true; m_SettingHelper.SetFloat(settingName, value); }

        public string GetString(string settingName) { return m_SettingHelper.GetString(settingName); }

        public string GetString(string settingName, string defaultValue) { return m_SettingHelper.GetString(settingName, defaultValue); }

        public void SetString(string settingName, string value) { m_Dirty = true; m_SettingHelper.SetString(settingName, value); }

        public object GetObject(Type objectType, string settingName) { return m_SettingHelper.GetObject(objectType, settingName); }

        public object GetObject(Type objectType, string settingName, object defaultObj) { return m_SettingHelper.GetObject(objectType, settingName, defaultObj); }

        public void SetObject(string settingName, object obj) { m_Dirty = true; m_SettingHelper.SetObject(settingName, obj); }

        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            if (m_Dirty)
            {
                Save();
            }
        }
    }
}
