/*
 * Loads localized strings from XML. The framework hands the dictionary text to
 * LocalizationHelper.ParseDictionary, which deserializes it into groups of StringInfos. Each
 * group's ID and text pairs are registered as raw strings, and every item of every group is added.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using GameFramework.Localization;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Resource;


/// <summary>
/// 多语言实现
/// </summary>

namespace Game.Runtime
{
    [Serializable]
    public class StringItem
    {
        /// <summary>
        /// ID is the lookup key registered with the localization manager; text is the string
        /// returned for it.
        /// </summary>
        public string ID = string.Empty;
        public string text = string.Empty;
    }

    [Serializable]
    public class StringInfos
    {
        public string key = string.Empty;       //一级目录 可拆分的文本类型
        public StringItem[] value = new StringItem[0];  //语言包
    }

    public static class LocalizationData
    {
        private static string dictionaryPath = "Assets/Game/BuildResources/Localization/UIdictionary.xml";

        public static StringInfos[] GetData(string xml)
        {
            return XMLUtility.UnSerialize<StringInfos[]>(xml);
        }
    }

    public class LocalizationHelper : DefaultLocalizationHelper
    {
        public override bool ParseDictionary(string text, System.Object userData)
        {
            // A pair that AddRawString rejects does not stop parsing, and the method still reports
            // success.
            StringInfos[] data = LocalizationData.GetData(text);
            for (int index = 0; index < data.Length; index++)
            {
                StringItem[] items = data[index].value;
                for (int i = 0; i < items.Length; i++)
                {
                    if (!AddRawString(items[i].ID, items[i].text))
                    {
                    }
                }
            }
            return true;
        }
    }
}
