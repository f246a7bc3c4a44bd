// Stand-in for GameFramework.Localization's manager: the dictionary of localized strings (replacement for GameFramework).
using System.Collections.Generic;

namespace GameFramework.Localization
{
    public sealed class LocalizationManager : ILocalizationManager
    {
        private readonly Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();

        public int DictionaryCount
        {
            get { return m_Dictionary.Count; }
        }

        /// <summary>
        /// The string of the key, or "&lt;NoKey&gt;key" when the dictionary lacks it.
        /// </summary>
        public string GetString(string key)
        {
            string value = GetRawString(key);
            return value ?? "<NoKey>" + key;
        }

        /// <summary>
        /// The key's string formatted with the arguments ({0}, {1} ...); on a bad format, the error text.
        /// </summary>
        public string GetString(string key, params object[] args)
        {
            string value = GetRawString(key);
            if (value == null)
            {
                return "<NoKey>" + key;
            }
            try
            {
                return string.Format(value, args);
            }
            catch (System.FormatException exception)
            {
                return "<Error>" + key + "," + value + "," + exception.Message;
            }
        }

        public bool HasRawString(string key)
        {
            return key != null && m_Dictionary.ContainsKey(key);
        }

        public string GetRawString(string key)
        {
            string value;
            return key != null && m_Dictionary.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Adds the string; false if the key is empty or already present.
        /// </summary>
        public bool AddRawString(string key, string value)
        {
            if (string.IsNullOrEmpty(key) || m_Dictionary.ContainsKey(key))
            {
                return false;
            }
            m_Dictionary.Add(key, value ?? string.Empty);
            return true;
        }

    }
}
