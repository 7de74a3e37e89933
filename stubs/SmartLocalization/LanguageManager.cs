// Stands in for SmartLocalization's LanguageManager and SmartCultureInfo: texts per language read from
// Resources "Languages/<code>" (a JSON object, key -> text); "Languages/languages" lists the codes (a JSON array).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string code)
        {
            languageCode = code;
        }
    }

    public class LanguageManager : MonoBehaviour
    {
        private const string cDefaultLanguage = "en";

        private static LanguageManager sInstance;

        private string mLanguageCode;
        private Dictionary<string, string> mTexts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new GameObject(typeof(LanguageManager).Name).AddComponent<LanguageManager>();
                    sInstance.ChangeLanguage(cDefaultLanguage);
                }
                return sInstance;
            }
        }

        /// <summary>Switches to the language's file; a code without a file keeps the current language.</summary>
        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>("Languages/" + languageCode);
            if (file == null)
            {
                Debug.Log("LanguageManager: no language file for " + languageCode + ", keeping " + mLanguageCode);
                return;
            }
            mTexts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text) ?? new Dictionary<string, string>();
            mLanguageCode = languageCode;
        }

        /// <summary>Never null: a key the file lacks gives the key itself.</summary>
        public string GetTextValue(string key)
        {
            if (key == null)
            {
                return string.Empty;
            }
            string text;
            return mTexts.TryGetValue(key, out text) && text != null ? text : key;
        }

        public List<string> GetAllKeys()
        {
            return new List<string>(mTexts.Keys);
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            TextAsset list = Resources.Load<TextAsset>("Languages/languages");
            string[] codes = list != null ? JsonConvert.DeserializeObject<string[]>(list.text) : new[] { mLanguageCode };
            return codes.Select(code => new SmartCultureInfo(code)).ToList();
        }
    }
}

// LoadingScreenSceneController imports this namespace but uses nothing from it.
namespace SmartLocalization.LanguageSpecific
{
}
