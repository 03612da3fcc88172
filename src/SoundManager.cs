/*
 * Plays a named sound through NewSoundManager's dictionary, starting each non-null AudioSource in
 * the current language's list. A call is skipped during training, before NewSoundManager exists,
 * or when one of three card-result sounds repeats right after itself.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    string prevSound = string.Empty;

    public void playSound(string sound)
    {
        // Only these three names are dropped on an immediate repeat: a second zdobywasz_karte
        // right after the first is dropped, but any other sound in between lets it play again.
        if (prevSound.Equals(sound))
        {
            if (sound.Equals("nikt_nie_zdobywa_karty") || sound.Equals("zdobywasz_karte") || sound.Equals("przeciwnik_zdobywa_karte"))
            {
                return;
            }
        }

        // These early returns skip the prevSound update, whereas a training run or an unknown name
        // still records it at the end.
        if (NewSoundManager.instance == null)
            return;
        if (NewSoundManager.instance.soundDictionary == null)
            return;
        if (!PlayerManager.instance.doTraining)
        {
            if (NewSoundManager.instance.soundDictionary.ContainsKey(sound))
            {
                // For a language other than Polish or English nothing plays, yet the log line
                // below still runs.
                if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
                {
                    for (int i = 0; i < NewSoundManager.instance.soundDictionary[sound].soundsPolish.Length; i++)
                    {
                        if (NewSoundManager.instance.soundDictionary[sound].soundsPolish[i] != null)
                        {
                            NewSoundManager.instance.soundDictionary[sound].soundsPolish[i].Play();
                        }
                    }
                }
                else if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH)
                {
                    for (int i = 0; i < NewSoundManager.instance.soundDictionary[sound].soundsEnglish.Length; i++)
                    {
                        if (NewSoundManager.instance.soundDictionary[sound].soundsEnglish[i] != null)
                        {
                            NewSoundManager.instance.soundDictionary[sound].soundsEnglish[i].Play();
                        }
                    }
                }
                Debug.Log("sounds played with name: " + sound);
            }
            else
            {
                Debug.Log("No sound gameobject with name " + sound);
            }
        }
        prevSound = sound;
    }
}
