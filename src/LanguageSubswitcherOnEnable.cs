/*
 * Each time the object is enabled, shows the Polish text and hides the English one if the language
 * is Polish; otherwise the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSubswitcherOnEnable : MonoBehaviour

{
    public Text polish;
    public Text english;

    private void OnEnable()
    {
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
        {
            polish.gameObject.SetActive(true);
            english.gameObject.SetActive(false);
        }
        else
        {
            polish.gameObject.SetActive(false);
            english.gameObject.SetActive(true);
        }
    }
}
