/*
 * Sets the rewarded-ad prompt once, in Start, from two checks: whether
 * PlayerManager.instance.isPremium casts to 0, and whether the current language is Polish. Every
 * other language gets the English text.
 */
using UnityEngine.UI;
using UnityEngine;

public class RewardedAdController : MonoBehaviour {


    public Text rewardedAdText;


	// Use this for initialization
	void Start () {
        try
        {
            // A value of 0 gets wording that asks about watching an ad; any other value offers the
            // bonus without mentioning one.
            if ((int)PlayerManager.instance.isPremium == 0)
            {
                if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
                {
                    rewardedAdText.text = "Czy chcesz obejrzeć reklamę,\nby otrzymać losowy bonus?";
                }
                else
                {
                    rewardedAdText.text = "Do you want to see video ad,\nto get a free bonus?";
                }
            }
            else
            {
                if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.POLISH)
                {
                    rewardedAdText.text = "Czy chcesz\notrzymać losowy bonus?";
                }
                else
                {
                    rewardedAdText.text = "Do you want to get\na free bonus?";
                }
            }
        }catch(System.Exception)
        {
            // Any exception in these lookups, such as a null PlayerManager.instance, is swallowed:
            // the text keeps its previous value and only a log line is written.
            Debug.Log("GRE ODPALAĆ ZE SCENY MAIN MENU!!!!!!!!!!!!");
        }
	}


}
