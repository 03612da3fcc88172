/*
 * Drives the ranking ladder screen: it maps the logged-in user's rank to a league, labels a row of
 * profile buttons with that league's rank numbers, and places the player or stored fake users on
 * them. OnEnable builds this layout first. When it is returning from a ranking game, it then
 * starts Animator states on the player's button and one neighbour according to the result and
 * schedules the accept button. A win that crosses a league boundary sets goToNextLeague; OnEnable
 * consumes it to start switchToNextLeague, which fires the screen's NewLeague trigger, while
 * switchToNextLeagueEvent rebuilds the buttons. Reaching rank 1 replaces this screen with the end
 * screen through the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingGameScreenController : MonoBehaviour {
  
    public static RankingGameScreenController instance;

    public GameObject acceptButton;
    public GameObject backButton;
    public GameObject rankingGameEndScreen;
    /// <summary>
    /// switchToNextLeague also uses this value as its wait before firing the NewLeague trigger.
    /// </summary>
    public static float buttonSlideTime = 0.8f;//CZAS POJAWIANIA SIĘ BUTTONA AKCEPTUJĄCEGO
    public static float buttonSlideNextLeagueTime=2.0f;//CZAS POJAWIANIA SIĘ BUTTONA AKCEPTUJĄCEGO PO PRZEJŚCIU DO LIGI WYŻEJ

    public GameObject[] profileButtons;

    public Text league;

    /// <summary>
    /// Set only by the win table in setLeagueAndRankingButtons, for ranks 6, 11, 16 and so on up to
    /// 46, and cleared by OnEnable when it starts switchToNextLeague.
    /// </summary>
    bool goToNextLeague = false;


    // Use this for initialization
    void Start () {
        instance = this;
    }


    /// <summary>
    /// Picks one of two rank-to-league tables, sets the league label, sorts the fake users and
    /// fills every profile button. The win table applies only while cameBackFromRankingGame is
    /// still set and winloseordraw is 1; it puts ranks 6, 11, 16 and so on up to 46 one league
    /// higher than the other table does. For example, rank 6 gives league 2 after a win and league
    /// 1 otherwise. Ranks outside 1 to 51 leave league as it was.
    /// </summary>
    public void setLeagueAndRankingButtons()
    {

        if (MainMenuController.instance.cameBackFromRankingGame && UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.winloseordraw == 1)
        {
            switch (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
            {

                case 1:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 1;

                    // After a win to rank 1 the ladder is still laid out, and the end screen opens
                    // only after three real-time seconds.
                    StartCoroutine(showSummary(3f));

                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 1;
                    break;
                case 6:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 2;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 2;
                    break;
                case 11:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 3;
                    break;
                case 12:
                case 13:
                case 14:
                case 15:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 3;
                    break;
                case 16:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 4;
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 4;
                    break;
                case 21:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 5;
                    break;
                case 22:
                case 23:
                case 24:
                case 25:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 5;
                    break;
                case 26:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 6;
                    break;
                case 27:
                case 28:
                case 29:
                case 30:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 6;
                    break;
                case 31:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 7;
                    break;
                case 32:
                case 33:
                case 34:
                case 35:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 7;
                    break;
                case 36:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 8;
                    break;
                case 37:
                case 38:
                case 39:
                case 40:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 8;
                    break;
                case 41:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 9;
                    break;
                case 42:
                case 43:
                case 44:
                case 45:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 9;
                    break;
                case 46:
                    goToNextLeague = true;
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 10;
                    break;
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 10;
                    break;

            }
        }
        else
        {
            // Here each league L covers five ranks, 5L-3 to 5L+1: league 3 is ranks 12 to 16 and
            // league 10 is ranks 47 to 51. Rank 1 is handled on its own.
            switch (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
            {
                case 1:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 1;

                    // Without a win, rank 1 runs the back button's listeners and opens the end
                    // screen at once, returning before the label or any button is touched.
                    backButton.GetComponent<Button>().onClick.Invoke();
                    rankingGameEndScreen.SetActive(true);
                    return;
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 1;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 2;
                    break;
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 3;
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 4;
                    break;
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 5;
                    break;
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 6;
                    break;
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 7;
                    break;
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 8;
                    break;
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 9;
                    break;
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                    UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 10;
                    break;
            }
        }

        //biorę aktualną ligę i ustawiam odpowiednie nazwy przycisków

        league.text = LanguageSwitcher.instance.translationDictionary["league"].getTranslation(LanguageSwitcher.currentLang) + " " + UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league;

        //sortuję listę fakeuserów malejąco licząc od najlepszego wyniku
        PlayerManager.instance.userAccountManager.fakeLocalUsers.Sort((i1,i2)=> {
            // The comparer orders fake users by ascending rank number, so index 0 holds the lowest
            // rank value. List.Sort is not stable, so fake users that share a rank may end up in
            // any order.
            if (i1.gameSession.rankingGameStatistics.rank > i2.gameSession.rankingGameStatistics.rank)
            {
                return 1;
            }
            if (i1.gameSession.rankingGameStatistics.rank == i2.gameSession.rankingGameStatistics.rank)
            {
                return 0;
            }
            return -1;
        });



        //do każdego przycisku przypisuję jego gracza
        for (int i = 0; i < profileButtons.Length; i++)
        {
            // Every button starts from the same state, with its Animator off, its Image on and a
            // white title; the branches below change only specific buttons.
            profileButtons[i].GetComponent<Animator>().enabled = false;
            // Numbers count down from the top of the league: league*5 + 1 - i, so in league 2
            // button 0 shows 11, button 1 shows 10, and so on.
            int number = UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league * 5 + 1- i;
            profileButtons[i].GetComponent<RankingGameButtonController>().rankingNum.text = (number)+"";

            profileButtons[i].GetComponent<Image>().enabled = true;
            profileButtons[i].GetComponent<RankingGameButtonController>().title.color = Color.white;
            // Only the button whose number equals the player's rank gets loggedUserA and its
            // highlight image; if that rank is not among the league's numbers, no button does.
            if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
            {
                profileButtons[i].GetComponent<RankingGameButtonController>().user = UserAccountManager.loggedUserA;
                profileButtons[i].GetComponent<RankingGameButtonController>().setDataToUI();
                profileButtons[i].GetComponent<RankingGameButtonController>().buttonImage.gameObject.SetActive(true);
               

            }
            else
            {
                //graczy z fakeUserów pobieram z przedziału o wartościach [0;4], dlatego w indeksie dodaję -1
                int indexToGetFakeUser = number - 1;//zawsze po co najmniej jednym odjęciu od wartości rankingu
                profileButtons[i].GetComponent<RankingGameButtonController>().buttonImage.gameObject.SetActive(false);
                // The player takes one rank slot, so fake users with a higher number than the
                // player sit one place earlier in the sorted list. For example, with the player at
                // rank 8, number 10 gives index 10-1-1 = 8, while number 7 gives index 6.
                if (number > UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
                {
                    indexToGetFakeUser--;//jeśli o wartość większy, odejmuję kolejny raz od indeksu
                    profileButtons[i].GetComponent<RankingGameButtonController>().user = PlayerManager.instance.userAccountManager.fakeLocalUsers[indexToGetFakeUser];
                    profileButtons[i].GetComponent<RankingGameButtonController>().setDataToUI();

                    //popiel 
                    profileButtons[i].GetComponent<RankingGameButtonController>().nickname.color = new Color(0.39607843f, 0.39607843f, 0.39607843f);
                    profileButtons[i].GetComponent<RankingGameButtonController>().romb.color= new Color(0.39607843f, 0.39607843f, 0.39607843f);
                    profileButtons[i].GetComponent<RankingGameButtonController>().title.color = new Color(0.494117647f, 0.494117647f, 0.494117647f);
                    profileButtons[i].GetComponent<Image>().enabled = false;
                }
                else
                {
                    profileButtons[i].GetComponent<Animator>().enabled = false;
                    profileButtons[i].GetComponent<Image>().enabled = true;
                    profileButtons[i].GetComponent<RankingGameButtonController>().user = PlayerManager.instance.userAccountManager.fakeLocalUsers[indexToGetFakeUser];
                    profileButtons[i].GetComponent<RankingGameButtonController>().setDataToUI();

                }
            }

        }
    }



    /// <summary>
    /// setLeagueAndRankingButtons has to run before cameBackFromRankingGame is cleared below,
    /// because it picks its table from that flag. Any later call, such as from
    /// switchToNextLeagueEvent, then sees the flag cleared and uses the plain table.
    /// </summary>
    void OnEnable()
    {
        setLeagueAndRankingButtons();

        if (MainMenuController.instance.cameBackFromRankingGame)
        {
            Debug.Log("Came back from game to ranking screen");
            MainMenuController.instance.cameBackFromRankingGame = false;

            // On a win, the player's button gets RankState 2 and the button numbered rank+1 gets
            // RankState 3.
            if (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.winloseordraw == 1)//Zwycięstwo
            {

                Debug.Log("Came back from game to ranking screen- WYGRANA");


                for (int i = 0; i < profileButtons.Length; i++)
                {
                    int number = UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league * 5 + 1 - i;
                    if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
                    {
                        profileButtons[i].GetComponent<Animator>().enabled = true;
                        profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 2);

                    }
                    else if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank + 1)
                    {
                        profileButtons[i].GetComponent<Animator>().enabled = true;
                        profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 3);
                    }
                }
            }
            else if (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.winloseordraw > -2)//Remis lub Porażka
            {

                Debug.Log("Came back from game to ranking screenREMIS LUB PRZEGRANA");

                for (int i = 0; i < profileButtons.Length; i++)
                {

                    int number = UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league * 5 + 1 - i;
                    if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
                    {
                        profileButtons[i].GetComponent<Animator>().enabled = true;
                        profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 2);
                    }
                    else if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank - 1)
                    {
                        profileButtons[i].GetComponent<Animator>().enabled = true;
                        profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 5);

                    }
                }
            }

            // Rank 1 never gets the accept button, because showSummary replaces this screen. A
            // promotion shows it later, from switchToNextLeague.
            if (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank != 1 && !goToNextLeague)
            {
                StartCoroutine(showAcceptButton(buttonSlideTime));
            }
            else
            {

            }
        }
        else
        {
            // When the screen opens without a game having just ended, the accept button appears at
            // once, with no delay.
            acceptButton.SetActive(true);

        }

        // The flag is cleared before the coroutine starts, so a later OnEnable will not start a
        // second league switch.
        if (goToNextLeague)
        {
            goToNextLeague = false;
     
                StartCoroutine(switchToNextLeague());
        }
    }

    public IEnumerator showSummary(float timeDelay)
    {
        // A real-time wait ignores Time.timeScale, so the delay still elapses when time is scaled
        // down to zero.
        yield return new WaitForSecondsRealtime(timeDelay);


        // The back button's listeners run first, and then the end screen is activated, whose own
        // OnEnable fills in its contents.
        backButton.GetComponent<Button>().onClick.Invoke();
        rankingGameEndScreen.SetActive(true);


    }

    public IEnumerator showAcceptButton(float timeDelay)
    {
        yield return new WaitForSecondsRealtime(timeDelay);

        acceptButton.SetActive(true);
       

    }

    public IEnumerator switchToNextLeague()
    {
        // Waits the normal slide time, fires NewLeague, then nests showAcceptButton with the
        // longer delay. With the default values the accept button appears 0.8 + 2.0 = 2.8 seconds
        // after the coroutine starts.
        yield return new WaitForSecondsRealtime(buttonSlideTime);

        gameObject.GetComponent<Animator>().SetTrigger("NewLeague");
        StartCoroutine(showAcceptButton(buttonSlideNextLeagueTime));
    
      

       

    }

    /// <summary>
    /// Switches off every button Animator, turns each Image back on at full alpha, then rebuilds
    /// the layout. If this runs after OnEnable has cleared cameBackFromRankingGame, the plain table
    /// applies, so rank 6 moves from league 2 to league 1.
    /// </summary>
    public void switchToNextLeagueEvent()
    {
        for (int i = 0; i < profileButtons.Length; i++)
        {

                profileButtons[i].GetComponent<Animator>().enabled = false;
            

            profileButtons[i].GetComponent<Image>().enabled = true;
           Color buttonColor= profileButtons[i].GetComponent<Image>().color;
            buttonColor.a = 1;

            profileButtons[i].GetComponent<Image>().color = buttonColor;

        }

        setLeagueAndRankingButtons();
        // setDataToUI runs once more on every button, after the user assignments made by the
        // rebuild.
        for (int i = 0; i < profileButtons.Length; i++)
        {

           profileButtons[i].GetComponent<RankingGameButtonController>().setDataToUI();
        

        }
    }

    /// <summary>
    /// Gives the player's button RankState 1 and the button numbered rank-1 RankState 4; every
    /// other button is left as it is.
    /// </summary>
    public void onPlayClicked()
    {
        //wybieram przycisk gracza o tym samym rankingu
        for (int i = 0; i < profileButtons.Length; i++)
        {

            int number = UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league * 5 + 1 - i;
            if (number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
            {
                profileButtons[i].GetComponent<Animator>().enabled = true;
                profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 1);

            }
            else
            {
                //graczy z fakeUserów pobieram z przedziału o wartościach [0;4], dlatego w indeksie dodaję -1
                int indexToGetFakeUser = number - 1;//zawsze po co najmniej jednym odjęciu od wartości rankingu
                if (number > UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank)
                {
                    indexToGetFakeUser--;//jeśli o wartość większy, odejmuję kolejny raz od indeksu
                    
                }
                else if(number == UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank - 1){
                    profileButtons[i].GetComponent<Animator>().enabled = true;
                    profileButtons[i].GetComponent<Animator>().SetInteger("RankState", 4);

                }
                else
                {
                }
            }

        }
    }

}
