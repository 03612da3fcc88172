/*
 * Holds the display language and switches UI text between English and Polish. Start reads the
 * saved language, applies it to every registered text, builds translationDictionary and only then
 * sets instance, through which other code translates keys; until then instance is null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LanguageSwitcher : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all components; TextSwitch treats any value other than ENGLISH as
    /// Polish.
    /// </summary>
    public static LanguageSwitcher.TextLanguage currentLang;

    public List<TextSwitch> textSwitcher = new List<TextSwitch>();

    public List<TranslateableText> translateableTextObjectsArray = new List<TranslateableText>();

    [Serializable]
    public class TranslateableText
    {
        public Text textobject;
        public TextTranslations translations;
    }

    public List<TextTranslations> translations = new List<TextTranslations>();

    public Dictionary<string, TextTranslations> translationDictionary = new Dictionary<string, TextTranslations>();

    [Serializable]
    public class TextTranslations
    {
        public String english = "";
        public String polish = "";

        /// <summary>
        /// Returns null for NOT_SET.
        /// </summary>
        public String getTranslation(LanguageSwitcher.TextLanguage language)
        {
            if (language == LanguageSwitcher.TextLanguage.ENGLISH)
                return english;
            else if (language == LanguageSwitcher.TextLanguage.POLISH)
                return polish;
            else return null;
        }
    }

    public enum TextLanguage
    {
        POLISH, ENGLISH, NOT_SET
    }

    [Serializable]
    public class TextSwitch
    {
        public Text text;

        public Text english;
        public Text polish;

        public TextSwitch()
        {
            // All three fields are still null when the constructor runs, so this call returns at
            // the null check.
            this.switchText();
        }

        /// <summary>
        /// Copies the text for the current language into text and hides both source objects. Does
        /// nothing if any of the three is unassigned.
        /// </summary>
        public void switchText()
        {
            if (english == null || polish == null || text == null)
                return;
            if (currentLang == TextLanguage.ENGLISH)
            {
                text.text = english.text;
                english.gameObject.SetActive(false);
                polish.gameObject.SetActive(false);
            }
            else
            {
                text.text = polish.text;
                english.gameObject.SetActive(false);
                polish.gameObject.SetActive(false);
            }
        }
    }

    public static LanguageSwitcher instance = null;

    void Start()
    {
        //get current language setting for this device
        if (MainMenuController.GetLanguage().ToString().ToUpper().Equals("POLISH"))
        {
            LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.POLISH;
        }
        else
        {
            LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.ENGLISH;
        }

        this.switchLanguage(LanguageSwitcher.currentLang);

        // Each entry is stored under both its Polish and its English text, so a key in either
        // language finds the same entry. The first entry wins on a duplicate key, and entries
        // missing either language are left out.
        for (int i = 0; i < translations.Count; i++)
        {
            if(translations[i].polish.Length != 0 && translations[i].english.Length != 0)
            {
                if (!translationDictionary.ContainsKey(translations[i].polish))
                {
                    translationDictionary.Add(translations[i].polish, translations[i]);
                }

                if (!translationDictionary.ContainsKey(translations[i].english))
                {
                    translationDictionary.Add(translations[i].english, translations[i]);
                }
            }
        }

        // Assigned last, after the dictionary is built.
        instance = this;
    }

    public void switchLanguage(LanguageSwitcher.TextLanguage language)
    {
        LanguageSwitcher.currentLang = language;

        for (int i = 0, n = translateableTextObjectsArray.Count; i < n; i++)
        {
            if (translateableTextObjectsArray[i].textobject != null)
            {
                // Entries without a text object are skipped; each remaining entry needs its
                // translations set.
                translateableTextObjectsArray[i].textobject.text = translateableTextObjectsArray[i].translations.getTranslation(language);
            }
        }

        for (int i = 0, n = textSwitcher.Count; i < n; i++)
        {
            textSwitcher[i].switchText();
        }
    }
}
