using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// The menu's settings screen: the language toggles and the effects and speech volume sliders of the
/// logged profile. A change is kept in the profile and saved.
/// </summary>
public class SettingsMenuController : MonoBehaviour {

    public static SettingsMenuController instance;

    public AudioMixer sfxMixer;
    public AudioMixer speechMixer;

    public Slider volumeSlider;
    public Slider volumeSliderSpeech;
    public Toggle polishToggle;
    public Toggle englishToggle;

    void Awake () {
        instance = this;
    }

    public void loadVolume () {
        volumeSlider.value = MainMenuController.GetUserVolume();
    }

    public void loadVolumeSpeech () {
        volumeSliderSpeech.value = MainMenuController.GetUserVolumeSpeech();
    }

    public void updateToggle () {
        polishToggle.isOn = LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH;
        englishToggle.isOn = LanguageSwitcher.currentLang != LanguageSwitcher.TextLanguage.POLISH;
    }

    /// <summary>
    /// Called by either language toggle: the one switched on sets the language.
    /// </summary>
    public void onLanguageChanged () {
        LanguageSwitcher.TextLanguage lang = polishToggle.isOn ? LanguageSwitcher.TextLanguage.POLISH : LanguageSwitcher.TextLanguage.ENGLISH;
        if (lang == LanguageSwitcher.currentLang) {
            return;
        }
        MainMenuController.SetLanguage(lang);
        saveProfile();
    }

    /// <summary>
    /// Slider values below -29 are sent as -80, so the low end of the slider mutes.
    /// </summary>
    public void onVolumeChanged () {
        MainMenuController.SetMasterVolume(volumeSlider.value < -29.0f ? -80.0f : volumeSlider.value);
        saveProfile();
    }

    public void onVolumeChangedSpeech () {
        MainMenuController.SetMasterVolumeSpeech(volumeSliderSpeech.value < -29.0f ? -80.0f : volumeSliderSpeech.value);
        saveProfile();
    }

    private void saveProfile () {
        if (UserAccountManager.loggedUserA != null) {
            PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();
        }
    }
}
