/*
 * Fills a statistics screen for the logged-in account and builds four leaderboards that mix fake
 * local users (bots) with real local users. setStatistics is the entry point: it clears the bot
 * link on real users, writes the avatar, title, star, result and XP fields, and then rebuilds the
 * survival, highscore, XP and ranking-game lists before deriving the player's place in each. The
 * four public set...Ranking methods copy those lists into named row objects under each parent, so
 * they read whatever setStatistics last built. FixedUpdate refreshes the play-time label on its
 * own at every physics step while an account is logged in. Each list builder re-sorts the shared
 * fakeLocalUsers list in place, so after setStatistics that list is left in ranking-game order.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Security.Cryptography;
						
public class StatisticsController : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static StatisticsController instance;

    public Image avatar;
    public Image avatarBg;
    public Text nickname;
    public Text title;

    public Text wins;
    public Text draws;
    public Text losses;

    public Text stars0;
    public Text stars1;
    public Text stars2;
    public Text stars3;
    public Text stars4;

    public Text playTime;

    public Text xpPoints;
    public Text xpPointsNxtLvl;
    public Text xpLvl;
    public Slider xpSlider;

    public Text rankingGameRank;
    public Text survivalRank;
    public Text survivalPoints;
    public Text highscoreRank;
    public Text highscorePoints;
    public Text expRank;
    public Text expPoints;

    /// <summary>
    /// Created empty in Start and cleared and refilled on every setStatistics call; the row-filling
    /// methods index into them.
    /// </summary>
    List<UserAccount> survivalRanking;
    List<UserAccount> rankingGameRanking;
    List<UserAccount> expRanking;
    List<UserAccount> highscoreRanking;

    /// <summary>
    /// Each parent's descendants named "GameObject (0)", "GameObject (1)" and so on become the
    /// visible rows of one leaderboard.
    /// </summary>
    public GameObject survivalRankingParent;
    public GameObject rankingGameRankingParent;
    public GameObject expRankingParent;
    public GameObject highscoreRankingParent;

    void Start () {
        instance = this;
        survivalRanking = new List<UserAccount> ();
        rankingGameRanking = new List<UserAccount> ();
        expRanking = new List<UserAccount> ();
        highscoreRanking = new List<UserAccount> ();
    }

    /// <summary>
    /// Runs at every physics step, so the label follows totalPlayTime without any call to
    /// setStatistics.
    /// </summary>
    void FixedUpdate () {
        if (UserAccountManager.loggedUserA != null) {
            // totalPlayTime is in seconds: for 3725, hours = 1, minutes = 62 % 60 = 2 and seconds
            // = 5, which shows as "01:02:05". Hours are not wrapped, so 100 hours or more print
            // with three or more digits.
            int hours = (int) (UserAccountManager.loggedUserA.gameSession.overallStatistics.totalPlayTime / 3600);
            int minutes = ((int) (UserAccountManager.loggedUserA.gameSession.overallStatistics.totalPlayTime / 60)) % 60;
            int seconds = ((int) UserAccountManager.loggedUserA.gameSession.overallStatistics.totalPlayTime) % 60;
            string h = string.Empty;
            string m = string.Empty;
            string s = string.Empty;
            // A leading "0" is prepended to each part below 10 so every field has at least two
            // digits.
            if (hours < 10)
                h = "0";
            if (minutes < 10)
                m = "0";
            if (seconds < 10)
                s = "0";
			
			playTime.text = h + hours + ":" + m + minutes + ":" + s + seconds;
        }
    }

    public void setStatistics () {
        // Setting bot to null on every real user makes them count as human players, both in the
        // survival tie-break and in row colouring, where bot == null selects the avatar colour.
        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++) {
            PlayerManager.instance.userAccountManager.realLocalUsers [i].bot = null;
        }
        // avatarSpriteIndex selects from the male or the female sprite array depending on gender,
        // so it must be valid for the chosen array.
        if (UserAccountManager.loggedUserA.gender == UserAccount.genders.male)
            avatar.sprite = AvatarManager.instance.avatarsMale [UserAccountManager.loggedUserA.avatarSpriteIndex];
        else
            avatar.sprite = AvatarManager.instance.avatarsFemale [UserAccountManager.loggedUserA.avatarSpriteIndex];
        avatarBg.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];

        nickname.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];
        nickname.text = UserAccountManager.loggedUserA.nickname;

        title.text = string.Empty;
        // The prefix is translated and followed by a space only when it is non-empty; the main
        // title is always looked up and translated.
        if (UserAccountManager.loggedUserA.gameSession.overallStatistics.titleprefix.Length != 0)
            title.text += LanguageSwitcher.instance.translationDictionary [UserAccountManager.loggedUserA.gameSession.overallStatistics.titleprefix].getTranslation (LanguageSwitcher.currentLang) + " ";
        title.text += LanguageSwitcher.instance.translationDictionary [UserAccountManager.loggedUserA.gameSession.overallStatistics.title].getTranslation (LanguageSwitcher.currentLang);

        stars0.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.stars0;
        stars1.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.stars1;
        stars2.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.stars2;
        stars3.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.stars3;
        stars4.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.stars4;     

		wins.text = GameSummaryController.makeThreeDigitNumber (UserAccountManager.loggedUserA.gameSession.overallStatistics.wins);
		draws.text = GameSummaryController.makeThreeDigitNumber (UserAccountManager.loggedUserA.gameSession.overallStatistics.draws);
		losses.text = GameSummaryController.makeThreeDigitNumber (UserAccountManager.loggedUserA.gameSession.overallStatistics.losses);

        xpPoints.text = string.Empty + UserAccountManager.loggedUserA.gameSession.overallStatistics.xpPoints;
        xpLvl.text = string.Empty+ UserAccountManager.loggedUserA.gameSession.overallStatistics.xpLevel;        
        xpPointsNxtLvl.text = string.Empty+ UserAccountManager.loggedUserA.gameSession.overallStatistics.nextLevelPoints;
        // The slider shows progress within a 5000-point band: 12300 points gives 12300 % 5000 =
        // 2300, and 2300 / 5000 = 0.46. The value is parsed back from the label text that was just
        // written.
        xpSlider.value = (int.Parse (xpPoints.text) % 5000) / 5000.0f;
		
        // The lists must be rebuilt before the IndexOf calls below. Their order decides the final
        // order of fakeLocalUsers, because each builder re-sorts it.
        setSurvivalRankingList();
        setHighscoreRankingList();
        setExpPointsRankingList();
        setRankingGameRankingList();

        // setRankingGameRankingList always adds the logged user, so this rank is at least 1 and
        // its colour is never hidden.
        rankingGameRank.text = (rankingGameRanking.IndexOf (UserAccountManager.loggedUserA) + 1) + string.Empty;
        rankingGameRank.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];

        survivalPoints.text = UserAccountManager.loggedUserA.gameSession.overallStatistics.survivalRecord + string.Empty;
        survivalRank.text = (survivalRanking.IndexOf (UserAccountManager.loggedUserA) + 1) + string.Empty;
        // IndexOf returns -1 when the logged user is not in the list, which gives rank 0. Ranks of
        // 0 or above 10 are tinted fully transparent white, which hides the number while its text
        // is still set.
        int rank = survivalRanking.IndexOf (UserAccountManager.loggedUserA) + 1;
        Color c = Color.white;
        c.a = 0;
        if (rank < 1 || rank > 10)
            survivalRank.color = c;
        else
            survivalRank.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];

        highscorePoints.text = UserAccountManager.loggedUserA.gameSession.overallStatistics.lastRecord + string.Empty;
        highscoreRank.text = (highscoreRanking.IndexOf (UserAccountManager.loggedUserA) + 1) + string.Empty;
        rank = highscoreRanking.IndexOf (UserAccountManager.loggedUserA) + 1;
        if (rank < 1 || rank > 10)
            highscoreRank.color = c;
        else
            highscoreRank.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];

        expPoints.text = UserAccountManager.loggedUserA.gameSession.overallStatistics.xpPoints+ string.Empty;
        expRank.text = (expRanking.IndexOf (UserAccountManager.loggedUserA) + 1) + string.Empty;
        rank = expRanking.IndexOf (UserAccountManager.loggedUserA) + 1;
        if (rank < 1 || rank > 10)
            expRank.color = c;
        else
            expRank.color = AvatarManager.instance.avatarBackgrounds [UserAccountManager.loggedUserA.avatarColorIndex];

        // English adds an ordinal suffix to each rank; every other language adds a trailing period
        // instead, so 3 becomes "3.".
        if (LanguageSwitcher.currentLang == LanguageSwitcher.TextLanguage.ENGLISH) {
            setRankingText (rankingGameRanking, rankingGameRank);
            setRankingText (survivalRanking, survivalRank);
            setRankingText (highscoreRanking, highscoreRank);
            setRankingText (expRanking, expRank);
        } else {
            rankingGameRank.text += ".";
            survivalRank.text += ".";
            highscoreRank.text += ".";
            expRank.text += ".";
        }
    }

    /// <summary>
    /// The rank is recomputed from IndexOf and appended to the text already present. Examples: 1
    /// and 21 get "st", 11 and 111 get "th" because of the % 100 check, 22 gets "nd", 13 gets "th",
    /// and a rank of 0 gets "th".
    /// </summary>
    public void setRankingText (List<UserAccount> ranking, Text rankText) {
        if ((ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 10 == 1 && (ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 100 != 11)
            rankText.text += "st";
        else if ((ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 10 == 2 && (ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 100 != 12)
            rankText.text += "nd";
        else if ((ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 10 == 3 && (ranking.IndexOf (UserAccountManager.loggedUserA) + 1) % 100 != 13)
            rankText.text += "rd";   
        else
            rankText.text += "th";    
    }

    public void setSurvivalRanking () {
        // GetComponentsInChildren returns the parent and all descendants in hierarchy order.
        // counter goes up only when a name matches "GameObject (counter)", so rows are filled only
        // if they appear in that numeric order. Each matched row reads the list at counter, so the
        // list needs at least as many entries as there are rows.
        Transform[] tr = survivalRankingParent.GetComponentsInChildren<Transform> ();
        int counter = 0;
        for (int i = 0; i < tr.Length; i++) {
            if (tr [i].gameObject.name == "GameObject (" + counter + ")") {
                Text[] textArray = tr [i].gameObject.GetComponentsInChildren<Text> ();
                for (int j = 0; j < textArray.Length; j++) {
                    // The names compare against the literal suffix " (1)". counter + 1 is added as
                    // integers before ". " is appended, so the first row shows "1. ".
                    if (textArray [j].gameObject.name == "Text_Rank (" + 1 + ")") {
                        textArray [j].text = counter + 1 + ". ";
                    } else if (textArray [j].gameObject.name == "Text_Name (" + 1 + ")") {
                        textArray [j].text = survivalRanking [counter].nickname + string.Empty;
                    } else if (textArray [j].gameObject.name == "Text_Score (" + 1 + ")") {
                        textArray [j].text = survivalRanking [counter].gameSession.overallStatistics.survivalRecord + string.Empty;
                    }
                    // Every Text under the row is coloured, including ones that match no name:
                    // human accounts get their avatar colour and bots get white.
                    if (survivalRanking [counter].bot == null) {
                        textArray [j].color = AvatarManager.instance.avatarBackgrounds [survivalRanking [counter].avatarColorIndex];
                    } else {
                        textArray [j].color = Color.white;
                    }
                }
                counter++;
            }
        }
    }

    /// <summary>
    /// Fills the highscore rows the same way as the survival rows, but with lastRecord as the
    /// score.
    /// </summary>
    public void setHighscoreRanking () {
        Transform[] tr = highscoreRankingParent.GetComponentsInChildren<Transform> ();
        int counter = 0;
        for (int i = 0; i < tr.Length; i++) {
            if (tr [i].gameObject.name == "GameObject (" + counter + ")") {
                Text[] textArray = tr [i].gameObject.GetComponentsInChildren<Text> ();
                for (int j = 0; j < textArray.Length; j++) {
                    if (textArray [j].gameObject.name == "Text_Rank (" + 1 + ")") {
                        textArray [j].text = counter + 1 + ". ";
                    } else if (textArray [j].gameObject.name == "Text_Name (" + 1 + ")") {
                        textArray [j].text = highscoreRanking [counter].nickname + string.Empty;
                    } else if (textArray [j].gameObject.name == "Text_Score (" + 1 + ")") {
                        textArray [j].text = highscoreRanking [counter].gameSession.overallStatistics.lastRecord + string.Empty;
                    }
                    if (highscoreRanking [counter].bot == null) {
                        textArray [j].color = AvatarManager.instance.avatarBackgrounds [highscoreRanking [counter].avatarColorIndex];
                    } else {
                        textArray [j].color = Color.white;
                    }
                }
                counter++;
            }
        }
    }

    /// <summary>
    /// Fills the XP rows the same way as the other boards; only the score source differs between
    /// bots and humans.
    /// </summary>
    public void setExpPointsRanking () {
        Transform[] tr = expRankingParent.GetComponentsInChildren<Transform> ();
        int counter = 0;
        for (int i = 0; i < tr.Length; i++) {
            if (tr [i].gameObject.name == "GameObject (" + counter + ")") {
                Text[] textArray = tr [i].gameObject.GetComponentsInChildren<Text> ();
                for (int j = 0; j < textArray.Length; j++) {
                    if (textArray [j].gameObject.name == "Text_Rank (" + 1 + ")") {
                        textArray [j].text = counter + 1 + ". ";
                    } else if (textArray [j].gameObject.name == "Text_Name (" + 1 + ")") {
                        textArray [j].text = expRanking [counter].nickname + string.Empty;
                    } else if (textArray [j].gameObject.name == "Text_Score (" + 1 + ")") {
                        // For bots the score comes from bot.xpPoints, which is the same value the
                        // XP sort uses, so the displayed order and the numbers agree.
                        if (expRanking [counter].bot == null)
                            textArray [j].text = expRanking [counter].gameSession.overallStatistics.xpPoints + string.Empty;
                        else
                            textArray [j].text = expRanking [counter].bot.xpPoints + string.Empty;
                    }
                    if (expRanking [counter].bot == null) {
                        textArray [j].color = AvatarManager.instance.avatarBackgrounds [expRanking [counter].avatarColorIndex];
                    } else {
                        textArray [j].color = Color.white;
                    }
                }
                counter++;
            }
        }
    }

    /// <summary>
    /// Fills the ranking-game rows; the score column shows each account's rank value instead of
    /// points.
    /// </summary>
    public void setRankingGameRanking () {
        Transform[] tr = rankingGameRankingParent.GetComponentsInChildren<Transform> ();
        int counter = 0;
        for (int i = 0; i < tr.Length; i++) {
            if (tr [i].gameObject.name == "GameObject (" + counter + ")") {
                Text[] textArray = tr [i].gameObject.GetComponentsInChildren<Text> ();
                for (int j = 0; j < textArray.Length; j++) {
                    if (textArray [j].gameObject.name == "Text_Rank (" + 1 + ")") {
                        textArray [j].text = counter + 1 + ". ";
                    } else if (textArray [j].gameObject.name == "Text_Name (" + 1 + ")") {
                        textArray [j].text = rankingGameRanking [counter].nickname + string.Empty;
                    } else if (textArray [j].gameObject.name == "Text_Score (" + 1 + ")") {
                        textArray [j].text = rankingGameRanking [counter].gameSession.rankingGameStatistics.rank + string.Empty;
                    }
                    if (rankingGameRanking [counter].bot == null) {
                        textArray [j].color = AvatarManager.instance.avatarBackgrounds [rankingGameRanking [counter].avatarColorIndex];
                    } else {
                        textArray [j].color = Color.white;
                    }
                }
                counter++;
            }
        }
    }

    void setSurvivalRankingList () {
        survivalRanking.Clear ();
        // The bots are sorted by survivalRecord, highest first, so the top ten can be taken.
        // fakeLocalUsers must hold at least ten entries.
        PlayerManager.instance.userAccountManager.fakeLocalUsers.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.overallStatistics.survivalRecord < i2.gameSession.overallStatistics.survivalRecord) return 1;
            else if (i1.gameSession.overallStatistics.survivalRecord == i2.gameSession.overallStatistics.survivalRecord) return 0;
            else return -1;
        });
        for (int i = 0; i < 10; i++) {
            survivalRanking.Add (PlayerManager.instance.userAccountManager.fakeLocalUsers [i]);
        }
        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++) {
            survivalRanking.Add (PlayerManager.instance.userAccountManager.realLocalUsers [i]);
        }
        // Sorts highest record first. On equal records a human is placed before a bot; two humans
        // or two bots compare as 0.
        survivalRanking.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.overallStatistics.survivalRecord < i2.gameSession.overallStatistics.survivalRecord) return 1;
            else if (i1.gameSession.overallStatistics.survivalRecord == i2.gameSession.overallStatistics.survivalRecord) {
                if (i1.bot == null && i2.bot != null)
                    return -1;
                if (i2.bot == null && i1.bot != null)
                    return 1;
                return 0;
            } else return -1;
        });
    }

    void setHighscoreRankingList () {
        highscoreRanking.Clear ();
        // Only the top eight bots by lastRecord are taken here. The two fixed accounts added below
        // also count toward this board.
        PlayerManager.instance.userAccountManager.fakeLocalUsers.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.overallStatistics.lastRecord < i2.gameSession.overallStatistics.lastRecord) return 1;
            else if (i1.gameSession.overallStatistics.lastRecord == i2.gameSession.overallStatistics.lastRecord) return 0;
            else return -1;
        });
        for (int i = 0; i < 8; i++) {	
			highscoreRanking.Add (PlayerManager.instance.userAccountManager.fakeLocalUsers [i]); 
		}
		
		// Two bot accounts with fixed lastRecord values are created fresh on every call, so they
		// never collect in fakeLocalUsers.
		UserAccount b = new UserAccount ();
		b.nickname = "PokemonMaster14";
        b.gameSession.overallStatistics.lastRecord = 2541;
		b.bot = new Bot();
		highscoreRanking.Add (b);
		
		UserAccount m = new UserAccount ();
		m.nickname = "MrScofield";
        m.gameSession.overallStatistics.lastRecord = 3025;
		m.bot = new Bot();
		highscoreRanking.Add (m);

        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++) {
            highscoreRanking.Add(PlayerManager.instance.userAccountManager.realLocalUsers[i]);
        }
        // Equal records return 0 with no human-first tie-break. List.Sort is not stable, so tied
        // accounts may come out in any order.
        highscoreRanking.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.overallStatistics.lastRecord < i2.gameSession.overallStatistics.lastRecord) return 1;
            else if (i1.gameSession.overallStatistics.lastRecord == i2.gameSession.overallStatistics.lastRecord) return 0;
            else return -1;
        });
    }

    void setExpPointsRankingList () {
        expRanking.Clear ();
        // The score is bot.xpPoints for bots and the session XP for humans, so bots and humans
        // rank on one scale.
        PlayerManager.instance.userAccountManager.fakeLocalUsers.Sort (delegate (UserAccount i1, UserAccount i2) {
            int i1Score = 0;
            int i2Score = 0;
            if (i1.bot == null)
                i1Score = i1.gameSession.overallStatistics.xpPoints;
            else
                i1Score = i1.bot.xpPoints;
            if (i2.bot == null)
                i2Score = i2.gameSession.overallStatistics.xpPoints;
            else
                i2Score = i2.bot.xpPoints;
            if (i1Score < i2Score) return 1;
            else if (i1Score == i2Score)
                return 0;
            else
                return -1;
        });		
		// Only nine bots come from the sorted order. The tenth slot is always filled by whichever
		// bot sorted into index 9.
		for (int i = 0; i < 9; i++) { 			
            expRanking.Add (PlayerManager.instance.userAccountManager.fakeLocalUsers [i]); 
		}
		// This requires that entry's bot to be non-null. The 20000 stays on the shared bot object,
		// so on later calls that account sorts by 20000 in the sort above.
		PlayerManager.instance.userAccountManager.fakeLocalUsers [9].bot.xpPoints = 20000;
		expRanking.Add (PlayerManager.instance.userAccountManager.fakeLocalUsers [9]);
		
        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++) {
            expRanking.Add(PlayerManager.instance.userAccountManager.realLocalUsers[i]);
        }
        expRanking.Sort (delegate (UserAccount i1, UserAccount i2) {
            int i1Score = 0;
            int i2Score = 0;
            if (i1.bot == null)
                i1Score = i1.gameSession.overallStatistics.xpPoints;
            else
                i1Score = i1.bot.xpPoints;
            if (i2.bot == null)
                i2Score = i2.gameSession.overallStatistics.xpPoints;
            else
                i2Score = i2.bot.xpPoints;
            if (i1Score < i2Score) return 1;
            else if (i1Score == i2Score)
                return 0;
            else
                return -1;
            });
    }

    void setRankingGameRankingList () {
        rankingGameRanking.Clear ();
        // This sort runs in ascending order, unlike the others, so a lower rank value comes first.
        // It needs at least fifty fake users.
        PlayerManager.instance.userAccountManager.fakeLocalUsers.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.rankingGameStatistics.rank > i2.gameSession.rankingGameStatistics.rank) return 1;
            else if (i1.gameSession.rankingGameStatistics.rank == i2.gameSession.rankingGameStatistics.rank) return 0;
            else return -1;
        });
        for (int i = 0; i < 50; i++)
            rankingGameRanking.Add (PlayerManager.instance.userAccountManager.fakeLocalUsers [i]);
        // The logged user is added directly rather than through realLocalUsers, which guarantees
        // it is in this list for the IndexOf in setStatistics.
        rankingGameRanking.Add (UserAccountManager.loggedUserA);
        rankingGameRanking.Sort (delegate (UserAccount i1, UserAccount i2) {
            if (i1.gameSession.rankingGameStatistics.rank > i2.gameSession.rankingGameStatistics.rank) return 1;
            else if (i1.gameSession.rankingGameStatistics.rank == i2.gameSession.rankingGameStatistics.rank) return 0;
            else return -1;
        });
    }
}
