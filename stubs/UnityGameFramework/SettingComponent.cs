// Stand-in for UnityGameFramework.Runtime's SettingComponent, SettingHelperBase and DefaultSettingHelper (replacement for UnityGameFramework).
using System;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public abstract class SettingHelperBase : MonoBehaviour
    {
        public abstract bool Load();

        public abstract bool Save();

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
    /// Settings in the engine's PlayerPrefs (kept in persistentDataPath/PlayerPrefs.txt), so every helper sees the
    /// same values: bools as 0/1 ints, objects as their JSON.
    /// </summary>
    public class DefaultSettingHelper : SettingHelperBase
    {
        public override bool Load()
        {
            return true;
        }

        public override bool Save()
        {
            PlayerPrefs.Save();
            return true;
        }

        public override bool HasSetting(string settingName)
        {
            return PlayerPrefs.HasKey(CheckName(settingName));
        }

        public override bool RemoveSetting(string settingName)
        {
            if (!PlayerPrefs.HasKey(CheckName(settingName)))
            {
                return false;
            }
            PlayerPrefs.DeleteKey(settingName);
            return true;
        }

        public override void RemoveAllSettings()
        {
            PlayerPrefs.DeleteAll();
        }

        public override bool GetBool(string settingName)
        {
            return PlayerPrefs.GetInt(CheckName(settingName)) != 0;
        }

        public override bool GetBool(string settingName, bool defaultValue)
        {
            return PlayerPrefs.GetInt(CheckName(settingName), defaultValue ? 1 : 0) != 0;
        }

        public override void SetBool(string settingName, bool value)
        {
            PlayerPrefs.SetInt(CheckName(settingName), value ? 1 : 0);
        }

        public override int GetInt(string settingName)
        {
            return PlayerPrefs.GetInt(CheckName(settingName));
        }

        public override int GetInt(string settingName, int defaultValue)
        {
            return PlayerPrefs.GetInt(CheckName(settingName), defaultValue);
        }

        public override void SetInt(string settingName, int value)
        {
            PlayerPrefs.SetInt(CheckName(settingName), value);
        }

        public override float GetFloat(string settingName)
        {
            return PlayerPrefs.GetFloat(CheckName(settingName));
        }

        public override float GetFloat(string settingName, float defaultValue)
        {
            return PlayerPrefs.GetFloat(CheckName(settingName), defaultValue);
        }

        public override void SetFloat(string settingName, float value)
        {
            PlayerPrefs.SetFloat(CheckName(settingName), value);
        }

        public override string GetString(string settingName)
        {
            return PlayerPrefs.GetString(CheckName(settingName));
        }

        public override string GetString(string settingName, string defaultValue)
        {
            return PlayerPrefs.GetString(CheckName(settingName), defaultValue);
        }

        public override void SetString(string settingName, string value)
        {
            PlayerPrefs.SetString(CheckName(settingName), value);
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
            return PlayerPrefs.HasKey(CheckName(settingName)) ? Utility.Json.ToObject(objectType, PlayerPrefs.GetString(settingName)) : defaultObj;
        }

        public override void SetObject(string settingName, object obj)
        {
            PlayerPrefs.SetString(CheckName(settingName), Utility.Json.ToJson(obj));
        }

        private static string CheckName(string settingName)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                throw new GameFrameworkException("Setting name is invalid.");
            }
            return settingName;
        }
    }

    /// <summary>
    /// Settings through its DefaultSettingHelper (on a child object); saved again at shutdown.
    /// </summary>
    public sealed class SettingComponent : GameFrameworkComponent
    {
        private SettingHelperBase m_SettingHelper;

        protected override void Awake()
        {
            base.Awake();
            // UnityGameFramework sets the helper type in the inspector and creates the helper in
            // Start. This stub always adds a DefaultSettingHelper in Awake.
            GameObject helper = new GameObject("Setting Helper");
            helper.transform.SetParent(transform);
            m_SettingHelper = helper.AddComponent<DefaultSettingHelper>();
            m_SettingHelper.Load();
            ComponentModule<SettingComponent>.Register(0, null, () => m_SettingHelper.Save());
        }

        public bool Load() { return m_SettingHelper.Load(); }

        public bool Save() { return m_SettingHelper.Save(); }

        public bool HasSetting(string settingName) { return m_SettingHelper.HasSetting(settingName); }

        public bool RemoveSetting(string settingName) { return m_SettingHelper.RemoveSetting(settingName); }

        public void RemoveAllSettings() { m_SettingHelper.RemoveAllSettings(); }

        public bool GetBool(string settingName) { return m_SettingHelper.GetBool(settingName); }

        public bool GetBool(string settingName, bool defaultValue) { return m_SettingHelper.GetBool(settingName, defaultValue); }

        public void SetBool(string settingName, bool value) { m_SettingHelper.SetBool(settingName, value); }

        public int GetInt(string settingName) { return m_SettingHelper.GetInt(settingName); }

        public int GetInt(string settingName, int defaultValue) { return m_SettingHelper.GetInt(settingName, defaultValue); }

        public void SetInt(string settingName, int value) { m_SettingHelper.SetInt(settingName, value); }

        public float GetFloat(string settingName) { return m_SettingHelper.GetFloat(settingName); }

        public float GetFloat(string settingName, float defaultValue) { return m_SettingHelper.GetFloat(settingName, defaultValue); }

        public void SetFloat(string settingName, float value) { m_SettingHelper.SetFloat(settingName, value); }

        public string GetString(string settingName) { return m_SettingHelper.GetString(settingName); }

        public string GetString(string settingName, string defaultValue) { return m_SettingHelper.GetString(settingName, defaultValue); }

        public void SetString(string settingName, string value) { m_SettingHelper.SetString(settingName, value); }

        public object GetObject(Type objectType, string settingName) { return m_SettingHelper.GetObject(objectType, settingName); }

        public object GetObject(Type objectType, string settingName, object defaultObj) { return m_SettingHelper.GetObject(objectType, settingName, defaultObj); }

        public void SetObject(string settingName, object obj) { m_SettingHelper.SetObject(settingName, obj); }
    }
}
