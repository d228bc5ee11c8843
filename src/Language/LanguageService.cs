using System.Collections.Generic;
using Model;
using UnityEngine;
using valnoVex;

namespace Language
{
    /// <summary>
    /// The texts of the current language. The code asks by key, and the key is the English text
    /// (or an id with an English default). Each language has a table in Resources/Language/{name}
    /// (us.txt, de.txt): one line a key, the key, a TAB, the text; us.txt holds the ids that are
    /// asked for with no default. A key that the table lacks shows the default when one is given,
    /// else the key itself.
    /// The current language is GameDataManager's languageType.
    /// </summary>
    public class LanguageService : Singleton<LanguageService>
    {
        private LanguageInfo _language;
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageInfo LanguageTypeToLanguageInfo(LanguageType languageType)
        {
            return new LanguageInfo(languageType);
        }

        /// <summary>
        /// Setting it loads that language's table. Reading it follows GameDataManager: when the
        /// language there has changed, the table of the new one is loaded first.
        /// </summary>
        public LanguageInfo Language
        {
            get
            {
                FollowGameLanguage();
                return _language;
            }
            set
            {
                _language = value;
                _texts = LoadTexts(value.Type);
            }
        }

        public string GetStringByKey(string key)
        {
            return GetStringByKey(key, string.Empty);
        }

        public string GetStringByKey(string key, string defaultValue)
        {
            FollowGameLanguage();
            string text;
            if (_texts.TryGetValue(key, out text))
            {
                return text;
            }
            return string.IsNullOrEmpty(defaultValue) ? key : defaultValue;
        }

        private void FollowGameLanguage()
        {
            LanguageType current = GameDataManager.getInstance().languageType;
            if (_language == null || _language.Type != current)
            {
                Language = LanguageTypeToLanguageInfo(current);
            }
        }

        /// <summary>
        /// Shows the current language on every localised text in the scene.
        /// </summary>
        public void UpdateText()
        {
            foreach (var languageText in Object.FindObjectsOfType<global::Language.Language.MultiKeyLanguageText>())
            {
                languageText.UpdateText();
            }
        }

        private static Dictionary<string, string> LoadTexts(LanguageType languageType)
        {
            var texts = new Dictionary<string, string>();
            TextAsset table = Resources.Load<TextAsset>("Language/" + languageType.GetName());
            if (table == null)
            {
                Debugger.LogWarning("no text table for " + languageType);
                return texts;
            }
            foreach (string line in table.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    continue;
                }
                texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r');
            }
            return texts;
        }
    }
}
