/*
 * Fills one ranking entry's UI from a UserAccount. The nickname and rhomb are tinted with the
 * avatar background color, and the title is built from an optional translated prefix followed by
 * the translated title.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingGameButtonController : MonoBehaviour {
    public UserAccount user;
    public Text nickname, title, rankingNum;
    public Image buttonImage, romb;

    public void setDataToUI() {
        nickname.color = AvatarManager.instance.avatarBackgrounds[user.avatarColorIndex];
        nickname.text = user.nickname;
        title.text = string.Empty;
        // An empty prefix adds nothing, so no leading space appears before the title.
        if(user.gameSession.overallStatistics.titleprefix.Length > 0) {
            title.text += LanguageSwitcher.instance.translationDictionary[user.gameSession.overallStatistics.titleprefix].getTranslation(LanguageSwitcher.currentLang);
            title.text += " ";
        }
        title.text += LanguageSwitcher.instance.translationDictionary[user.gameSession.overallStatistics.title].getTranslation(LanguageSwitcher.currentLang);
        romb.color = AvatarManager.instance.avatarBackgrounds[user.avatarColorIndex];
    }
}
