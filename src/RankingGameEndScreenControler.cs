/*
 * Fills an end-of-ranking summary panel with the logged-in user's avatar, nickname and ranking
 * statistics each time the object is enabled, and hides the main menu's title graphics. The accept
 * button is enabled at once but kept at a very low alpha. FixedUpdate then checks
 * MainMenuController.instance.delayTimer on every physics step, making the button fully opaque
 * once that timer is zero or below and faint again while it is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingGameEndScreenControler : MonoBehaviour
{

    public Image avatar;
    public Image avatarBg;
    public Text nickname;
    public Text playedGames;
    public Text correctAnswers;
    public Text stars;
    public Text playTime;

    public Image buttonAccept;

    public float delayTimer;

    // Use this for initialization
    void OnEnable()
    {

        // Gender 0 picks from the male sprite array and any other value from the female one, with
        // the same avatarSpriteIndex used for both.
        if (UserAccountManager.loggedUserA.gender == 0)
        {
            avatar.sprite = AvatarManager.instance.avatarsMale[UserAccountManager.loggedUserA.avatarSpriteIndex];
        }
        else
        {
            avatar.sprite = AvatarManager.instance.avatarsFemale[UserAccountManager.loggedUserA.avatarSpriteIndex];
        }
        avatarBg.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];

        // The nickname reuses the avatar background colour, taken from the same avatarColorIndex.
        nickname.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
        nickname.text = UserAccountManager.loggedUserA.nickname;

        playedGames.text = "" + UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.gamesPlayed;
        correctAnswers.text = "" + UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.correctAnswers;
        stars.text = "" + UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.stars;
        // The total is divided by 60 and truncated toward zero by the int cast, so 125 shows as 2
        // and 59 as 0.
        playTime.text = "" + (int)(UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.totalPlayTime / 60f);


        // The button is switched on here but left almost invisible; only FixedUpdate raises its
        // alpha, once the shared delay timer has run out.
        Color colorTransparent = Color.white;
        colorTransparent.a = 0.007843138f;
        buttonAccept.color = colorTransparent;

        buttonAccept.enabled = true;



        MainMenuController.instance.gametitle.enabled= false;
        MainMenuController.instance.gametitle1.enabled = false;
        MainMenuController.instance.glow.enabled = false;

    }



    private void FixedUpdate()
    {

    if(MainMenuController.instance.delayTimer<=0){
        Color colorVisible = Color.white;

        buttonAccept.color = colorVisible;
        }
    else{
        Color colorTransparent = Color.white;
        colorTransparent.a = 0.007843138f;
        buttonAccept.color = colorTransparent;
    }
    }
}
