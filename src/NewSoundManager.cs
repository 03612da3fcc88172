/*
 * Holds pairs of Polish and English AudioSource arrays set in the inspector, each under a name. On
 * Start it indexes them by that name into soundDictionary, then publishes itself as the static
 * instance that other scripts read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewSoundManager : MonoBehaviour
{
    public static NewSoundManager instance = null;

    public enum TextLanguage { POLISH, ENGLISH, NOT_SET }
    public List<TranslateableSoundPlayer> translateableAudioObjectsArray = new List<TranslateableSoundPlayer>();
    public Dictionary<string, TranslateableSoundPlayer> soundDictionary = new Dictionary<string, TranslateableSoundPlayer>();
    [System.Serializable]
    public class TranslateableSoundPlayer
    {
        public string soundName;
        public AudioSource[] soundsPolish;
        public AudioSource[] soundsEnglish;
    }

    void Start()
    {
        //dodanie wszystkich dźwięków do dicta
        for (int i = 0; i < translateableAudioObjectsArray.Count; i++)
        {
            // When two entries share a name, only the first is kept and the later ones are skipped
            // without notice.
            if (!soundDictionary.ContainsKey(translateableAudioObjectsArray[i].soundName))
            {
                soundDictionary.Add(translateableAudioObjectsArray[i].soundName, translateableAudioObjectsArray[i]);
            }
        }

        // instance is assigned only after the dictionary is filled, so a caller that checks
        // instance for null, as SoundManager does, never sees a half-built lookup.
        instance = this;
    }
}
