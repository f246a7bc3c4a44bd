// Stand-in for UnityGameFramework.Runtime's LocalizationComponent and DefaultLocalizationHelper (replacement for UnityGameFramework).
using System;
using System.Xml;
using GameFramework;
using GameFramework.Localization;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Parses a dictionary text into the localization manager. The default format is
    /// &lt;Dictionaries&gt;&lt;Dictionary Language="..."&gt;&lt;String Key="..." Value="..."/&gt;..., the entries of
    /// the helper's Language (any language when it is empty).
    /// </summary>
    public class DefaultLocalizationHelper
    {
        private ILocalizationManager m_LocalizationManager;

        /// <summary>
        /// Language is a plain string in this stub, whereas the real localization language is the
        /// Language enum.
        /// </summary>
        public string Language { get; set; }

        public ILocalizationManager LocalizationManager
        {
            get
            {
                if (m_LocalizationManager == null)
                {
                    m_LocalizationManager = new LocalizationManager();
                }
                return m_LocalizationManager;
            }
            set { m_LocalizationManager = value; }
        }

        public virtual bool ParseDictionary(string dictionaryString, object userData)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(dictionaryString);
                XmlNode root = document.SelectSingleNode("Dictionaries");
                if (root == null)
                {
                    return false;
                }
                foreach (XmlNode dictionary in root.ChildNodes)
                {
                    if (dictionary.Name != "Dictionary")
                    {
                        continue;
                    }
                    XmlAttribute language = dictionary.Attributes != null ? dictionary.Attributes["Language"] : null;
                    if (!string.IsNullOrEmpty(Language) && language != null && language.Value != Language)
                    {
                        continue;
                    }
                    foreach (XmlNode item in dictionary.ChildNodes)
                    {
                        if (item.Name != "String" || item.Attributes == null || item.Attributes["Key"] == null)
                        {
                            continue;
                        }
                        string key = item.Attributes["Key"].Value;
                        string value = item.Attributes["Value"] != null ? item.Attributes["Value"].Value : string.Empty;
                        if (!AddRawString(key, value))
                        {
                            // A failed add is only logged, parsing goes on, and true is still
                            // returned; the real default helper returns false at the first key it
                            // cannot add.
                            Debug.LogWarning("Can not add raw string with key '" + key + "' which may be invalid or duplicate.");
                        }
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("Can not parse dictionary data with exception '" + exception + "'.");
                return false;
            }
        }

        public bool AddRawString(string key, string value)
        {
            return LocalizationManager.AddRawString(key, value);
        }
    }

    /// <summary>
    /// Localized strings read from a dictionary asset through the helper named by LocalizationHelperTypeName.
    /// </summary>
    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        private readonly LocalizationManager m_LocalizationManager = new LocalizationManager();
        private DefaultLocalizationHelper m_Helper;
        private string m_HelperTypeName = "UnityGameFramework.Runtime.DefaultLocalizationHelper";
        private string m_Language = string.Empty;

        /// <summary>
        /// Full name of the DefaultLocalizationHelper subclass to use (any loaded assembly).
        /// </summary>
        public string LocalizationHelperTypeName
        {
            get { return m_HelperTypeName; }
            set
            {
                m_HelperTypeName = value;
                m_Helper = null;
            }
        }

        public string Language
        {
            get { return m_Language; }
            set
            {
                m_Language = value ?? string.Empty;
                if (m_Helper != null)
                {
                    m_Helper.Language = m_Language;
                }
            }
        }

        public DefaultLocalizationHelper Helper
        {
            get
            {
                if (m_Helper == null)
                {
                    // The helper here is a plain object, built by reflection on first use; the
                    // real component creates its helper as a MonoBehaviour on its own GameObject
                    // at Start.
                    m_Helper = GameEntry.CreateHelper<DefaultLocalizationHelper>(m_HelperTypeName, null) ?? new DefaultLocalizationHelper();
                    m_Helper.LocalizationManager = m_LocalizationManager;
                    m_Helper.Language = m_Language;
                }
                return m_Helper;
            }
        }

        /// <summary>
        /// Loads the dictionary asset (text) through the ResourceComponent and parses it with the helper.
        /// </summary>
        public void ReadData(string dictionaryAssetName)
        {
            ReadData(dictionaryAssetName, null);
        }

        public void ReadData(string dictionaryAssetName, object userData)
        {
            ResourceComponent resource = GameEntry.GetComponent<ResourceComponent>();
            if (resource == null)
            {
                throw new GameFrameworkException("Resource component is invalid.");
            }
            resource.LoadAsset(dictionaryAssetName, new LoadAssetCallbacks(OnLoadDictionarySuccess, OnLoadDictionaryFailure), userData);
        }

        public bool ParseData(string dictionaryString)
        {
            return ParseData(dictionaryString, null);
        }

        public bool ParseData(string dictionaryString, object userData)
        {
            if (dictionaryString == null)
            {
                throw new GameFrameworkException("Dictionary string is invalid.");
            }
            return Helper.ParseDictionary(dictionaryString, userData);
        }

        public string GetString(string key)
        {
            return m_LocalizationManager.GetString(key);
        }

        public string GetString(string key, params object[] args)
        {
            return m_LocalizationManager.GetString(key, args);
        }

        /// <summary>
        /// Success and failure of a dictionary load are only logged here; the real component fires
        /// events for them through the EventComponent.
        /// </summary>
        private void OnLoadDictionarySuccess(string dictionaryAssetName, object dictionaryAsset, float duration, object userData)
        {
            TextAsset textAsset = dictionaryAsset as TextAsset;
            bool parsed = textAsset != null && ParseData(textAsset.text, userData);
            if (!parsed)
            {
                Debug.LogWarning("Load dictionary '" + dictionaryAssetName + "' failure: can not parse it.");
            }
            GameEntry.GetComponent<ResourceComponent>().UnloadAsset(dictionaryAsset);
        }

        private void OnLoadDictionaryFailure(string dictionaryAssetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            Debug.LogWarning("Load dictionary '" + dictionaryAssetName + "' failure: " + errorMessage);
        }
    }
}
