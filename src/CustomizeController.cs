/*
 * On enable, this script registers itself as the static instance. It then steps AvatarManager's
 * five selectors (color, avatar, gender, background and card back) until each one matches the
 * logged-in user's saved choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeController : MonoBehaviour {
	public static CustomizeController instance;

	public Text howToUnlock;
	public GameObject[] locked;
	public GameObject[] premium;
	
	void OnEnable () {
		instance = this;

		//checking if we need to click on arrows to match chosen by player items
		int safetyNet = 0;
		// Each selector is first stepped once each way, or switched twice for gender, before its
		// matching loop starts.
		AvatarManager.instance.ColorUp ();
		AvatarManager.instance.ColorDown ();
		// The counter is checked before the match, so at most 20 forward steps are taken; if no
		// match is reached by then, the selector stays where the last step left it.
		while(true) {
			safetyNet++;
			if(safetyNet > 20)
				break;
			if(UserAccountManager.loggedUserA.avatarColorIndex == AvatarManager.instance.colorChosen)
				break;
			AvatarManager.instance.ColorUp();
		}
		
		safetyNet= 0;
		AvatarManager.instance.AvatarUp ();
		AvatarManager.instance.AvatarDown ();
		while (true) {
			safetyNet++;
			if (safetyNet > 20)
				break;
			if (UserAccountManager.loggedUserA.avatarSpriteIndex == AvatarManager.instance.avatarChosen)
				break;
			AvatarManager.instance.AvatarUp ();
		}
		
		safetyNet = 0;
		AvatarManager.instance.GenderSwitch ();
		AvatarManager.instance.GenderSwitch ();
		while (true) {
			safetyNet++;
			if (safetyNet > 20)
				break;
			if (UserAccountManager.loggedUserA.gender == AvatarManager.instance.gender)
				break;
			AvatarManager.instance.GenderSwitch ();
		}
		
		safetyNet = 0;
		AvatarManager.instance.BackgroundColorUp ();
		AvatarManager.instance.BackgroundColorDown ();
		while (true) {
			safetyNet++;
			if (safetyNet > 20)
				break;
			if (UserAccountManager.loggedUserA.backgroundColorIndex == AvatarManager.instance.backgroundChosen)
				break;
			AvatarManager.instance.BackgroundColorUp ();
		}
		
		safetyNet = 0;
		AvatarManager.instance.CardBackUp ();
		AvatarManager.instance.CardBackDown ();
		while (true) {
			safetyNet++;
			if (safetyNet > 20)
				break;
			if (UserAccountManager.loggedUserA.cardBannerIndex == AvatarManager.instance.cardChosen)
				break;
			AvatarManager.instance.CardBackUp ();
		}
	}
}
