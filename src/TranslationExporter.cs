/*
 * On Start, writes every localization key to trans_keys.txt, then writes each supported language's
 * values to trans_<code>.txt under persistentDataPath, leaving the last language active.
 */
using UnityEngine;
using System.IO;
using SmartLocalization;

public class TranslationExporter : MonoBehaviour {

	// Use this for initialization
	void Start () {
        using (StreamWriter sw = File.CreateText(Application.persistentDataPath + "/trans_keys.txt"))
        {
            foreach (string s in LanguageManager.Instance.GetAllKeys())
                sw.WriteLine(s);
        }

        foreach (SmartCultureInfo lang in LanguageManager.Instance.GetSupportedLanguages())
        {
            // Switching the language first is what makes GetTextValue below return this language's
            // text for every key.
            LanguageManager.Instance.ChangeLanguage(lang.languageCode);

            using (StreamWriter sw = File.CreateText(Application.persistentDataPath + "/trans_" + lang.languageCode + ".txt"))
            {
                foreach (string s in LanguageManager.Instance.GetAllKeys())
                    sw.WriteLine(LanguageManager.Instance.GetTextValue(s) + ";+");
            }
        }
	}
}
