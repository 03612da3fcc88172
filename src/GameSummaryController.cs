/*
 * Drives an end-of-game summary screen that reveals a player's results step by step. setValues
 * stores every final figure, shows the XP level, bar and win/draw/loss counts as they stood before
 * this game, and translates the title. Once valuesSet is true, Update advances animationState from
 * 0 to 13, counting each label up one increment per tick and pausing between steps. Along the way
 * it lights stars from the pStars flags, adds back the counter held back for this game's outcome,
 * counts XP across level thresholds, and raises unlock notices by clearing notify flags in the
 * player's unlockables. addPoints jumps back to the session-points step so extra points get
 * counted in, and the counting steps parse the numbers already shown in the Text labels back each
 * tick.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class GameSummaryController : MonoBehaviour
{
    /// <summary>
    /// Receives the "Unlock" trigger for every unlock notice; unlockableText is always filled with
    /// the translated name just before the trigger.
    /// </summary>
    public Animator unlockableNotificationAnimator;
    public Text unlockableText;

    /// <summary>
    /// Plays the clips named "stars", "sum", "distinction" and "level_up" during the reveal.
    /// </summary>
    public SoundManager soundManager;
    /// <summary>
    /// Index of the current reveal step; Update handles 0 to 13, and 13 never advances, so it is
    /// the resting state. addPoints sets it back to 11.
    /// </summary>
    public int animationState = 0;
    private float delayTimer = 0; //Czas opóźnienia animacji 1 s / określona liczba uruchomień update/ 0.06 jeśli chcemy żeby zawsze się wykonywało
    /// <summary>
    /// Seconds to wait before the next step may run: 0.5 before the first step, then reset to 0.4
    /// whenever a step finishes.
    /// </summary>
    private float waitTimer = 0.5f;

    public GameObject returnButton;
    public GameObject nextButton;

    public Text title;
    public Text wins;
    public Text draws;
    public Text loses;
    public Text level1x;
    public Text level2x;
    public Text level3x;
    public Text level1points;
    public Text level2points;
    public Text level3points;
    public Text remainingTimeSeconds;
    public Text remainingTimePoints;
    public Text powerUpBonusPoints;
    public Text luckBonusPoints;
    public Text winPoints;
    /// <summary>
    /// Stays hidden until step 11 finishes, and is shown then only when pNewRecordText is true.
    /// </summary>
    public Text newRecordText;

    public Text sessionPoints;

    public Text distinctionPoints;
    /// <summary>
    /// Entries 0 to 2 need an Animator with the integer parameters StarOn and Distinction. Matching
    /// pStars flags: 0 is checked after each level count, 1 during the remaining-time count, 2
    /// after the win points, and flag 3 drives the distinction step.
    /// </summary>
    public GameObject[] stars;
    public Text distinction;

    /// <summary>
    /// Shows progress within the current 5000-XP level as a fraction from 0 to 1; its Animator
    /// takes the LevelUp trigger.
    /// </summary>
    public Slider xpSlider;
    public Text currentXpLevel;
    public Text xpPoints;
    public Text nextLevelXpPoints;

    private string pTitlePrefix;
    private string pTitle;

    private int pWins;
    private int pDraws;
    private int pLoses;

    private int pLevel1x;
    private int pLevel2x;
    private int pLevel3x;

    private int plevel1points;
    private int plevel2points;
    private int plevel3points;

    private int pRemainingTimeSeconds;
    /// <summary>
    /// Seconds shown so far by the remaining-time count; starts at 0 and rises by 5 per tick in
    /// step 6.
    /// </summary>
    private int pRemainingTimeSecondsText;
    private int pRemainingTimePoints;
    /// <summary>
    /// Denominator of the time ratio that decides star 1 in step 6.
    /// </summary>
    private int ptotalTimeForAnswering;

    private int pPowerUpBonusPoints;
    private int pLuckBonusPoints;
    private int pWinPoints;
    private bool pNewRecordText;

    private int pSessionPoints;

    /// <summary>
    /// 1000 when setValues sees the distinction flag, otherwise 0; step 10 shows it once and then
    /// sets it to 0.
    /// </summary>
    private int pDistinctionPoints;
    private bool[] pStars;

    private int pCurrentXpLevel;
    private int pXpPoints;
    /// <summary>
    /// XP total at which step 12 fires the next level-up; derived in setValues and raised by 5000
    /// at each level-up.
    /// </summary>
    private int pNextLevelXpPoints;

    /// <summary>
    /// Running total of the three level multipliers, added as steps 0, 2 and 4 run; star 0 needs it
    /// to reach 4.
    /// </summary>
    private int correctAnswers;

    /// <summary>
    /// Update does nothing until this is true. setValues does not set it, so it must become true
    /// only after setValues has stored the values the steps read.
    /// </summary>
    public bool valuesSet;
    private bool plevelRaised;

    /// <summary>
    /// Outcome of this game: -1 loss, 0 draw, 1 win. Any other value leaves all three counters as
    /// given.
    /// </summary>
    private int pwinloseordraw;
    private int counterForNumbersSound = 0;

    /// <summary>
    /// Stores the results, then prepares the labels as they stood before this game so that Update
    /// can count up from there. pStars must hold at least four flags and is kept by reference, not
    /// copied. LanguageSwitcher.instance must already be set, and pTitle and any non-empty
    /// pTitlePrefix must be keys of its translationDictionary, or the dictionary lookup throws. The
    /// pNextLevelXpPoints argument is not used; the field is derived from the pre-session XP
    /// instead.
    /// </summary>
    public void setValues(String pTitlePrefix, String pTitle, int pWins, int pDraws, int pLoses, int pwinloseordraw, int pLevel1x, int pLevel2x, int pLevel3x, int plevel1points, int plevel2points, int plevel3points, int pRemainingTimeSeconds, int pRemainingTimePoints, int ptotalTimeForAnswering, int pPowerUpBonusPoints, int pLuckBonusPoints, int pWinPoints, bool pNewRecordText, int pSessionPoints, bool[] pStars, int pCurrentXpLevel, bool plevelRaised, int pXpPoints, int pNextLevelXpPoints)
    {
        this
            .pTitlePrefix = pTitlePrefix;
        this.pTitle = pTitle;

        this.pWins = pWins;
        this.pDraws = pDraws;
        this.pLoses = pLoses;

        this.pwinloseordraw = pwinloseordraw;
        this.pLevel1x = pLevel1x;
        this.pLevel2x = pLevel2x;
        this.pLevel3x = pLevel3x;

        this.plevel1points = plevel1points;
        this.plevel2points = plevel2points;
        this.plevel3points = plevel3points;

        this.pRemainingTimeSeconds = pRemainingTimeSeconds;
        this.pRemainingTimePoints = pRemainingTimePoints;
        this.ptotalTimeForAnswering = ptotalTimeForAnswering;

        this.pPowerUpBonusPoints = pPowerUpBonusPoints;
        this.pLuckBonusPoints = pLuckBonusPoints;
        this.pWinPoints = pWinPoints;
        this.pNewRecordText = pNewRecordText;

        this.pSessionPoints = pSessionPoints;

        this.pStars = pStars;

        this.pCurrentXpLevel = pCurrentXpLevel;
        this.plevelRaised = plevelRaised;
        this.pXpPoints = pXpPoints;
        // Next multiple of 5000 above the XP held before this session, using integer division:
        // 12300 XP with 3000 session points gives 9300, 9300 / 5000 = 1, so the threshold is
        // 10000.
        this.pNextLevelXpPoints = (pXpPoints- pSessionPoints)/5000 * 5000 + 5000;

        // With the distinction, its points become 1000 and the label starts blank until step 10
        // fills it. Without it, both distinction labels stay hidden for the whole summary.
        if (pStars[3]) //dystynkcja
        {
            this.pDistinctionPoints = 1000;
            distinctionPoints.text = "";
        }
        else
        {
            distinctionPoints.gameObject.SetActive(false);
            distinction.gameObject.SetActive(false);
        }
        
        // Shown level is pre-session XP / 5000 + 1, so 9300 XP reads level 2; step 12 raises it as
        // XP counts past each threshold.
        currentXpLevel.text = "" + ((pXpPoints- pSessionPoints) / 5000 + 1);
        xpPoints.text = "" + (pXpPoints - pSessionPoints); //bazowe
        // Fraction through the current level, from the value just written: 9300 % 5000 = 4300,
        // giving 0.86.
        float xpSliderValue = (int.Parse(xpPoints.text) % 5000) / 5000f;
        xpSlider.value = xpSliderValue;
        nextLevelXpPoints.text = "" + ((pXpPoints- pSessionPoints)/5000 * 5000 + 5000);

        // The counter for this game's outcome is shown one lower so that step 9 can add it back
        // during the reveal; 5 wins passed with outcome 1 read 004 until then.
        switch (pwinloseordraw)
        {
            //loses
            case -1:
                this.pLoses--;
                break;
            //draws
            case 0:
                this.pDraws--;
                break;
            //wins
            case 1:
                this.pWins--;
                break;
            default:
                break;
        }

        wins.text = GameSummaryController.makeThreeDigitNumber(this.pWins);
        draws.text = GameSummaryController.makeThreeDigitNumber(this.pDraws);
        loses.text = GameSummaryController.makeThreeDigitNumber(this.pLoses);


        //Gdy title = genius lub geniusz, pTitlePrefix pusty
        if(pTitlePrefix.Length != 0)
        {
            // This assigns the parameter, which hides the field of the same name, so the field
            // keeps the untranslated key. The translated prefix gets a trailing space before the
            // title.
            pTitlePrefix = LanguageSwitcher.instance.translationDictionary[pTitlePrefix].getTranslation(LanguageSwitcher.currentLang) + " ";
        }

        if (pTitle == "geniusz" || pTitle == "genius")
        {
            pTitlePrefix = "";
        }

        // A null from getTranslation, as for NOT_SET, is concatenated as empty text.
        title.text = pTitlePrefix + LanguageSwitcher.instance.translationDictionary[pTitle].getTranslation(LanguageSwitcher.currentLang);
    }

    /// <summary>
    /// Pads to three digits: 7 gives "007" and 42 gives "042". Zero and negatives give "000", and
    /// 1000 or more is shown in full, e.g. "1234".
    /// </summary>
    public static String makeThreeDigitNumber(int number)
    {
        string output;

        if (number <= 0)
        {
            output = "000";
        }
        else if(number < 10)
        {
            output = "00" + number;
        }
        else if(number < 100)
        {
            output = "0" + number;
        }
        else
        {
            output = "" + number;
        }

        return output;
    }

    // Update is called once per frame
    void Update()
    {
        // Both timers must be at or below zero, so after a finished step the next one waits out
        // waitTimer before it starts.
        if (valuesSet)
        {
            delayTimer -= Time.deltaTime;
            waitTimer -= Time.deltaTime;
            if (delayTimer <= 0 && waitTimer <= 0)
            {
                // A step sets this when it is done. Otherwise the same step runs again on the next
                // tick, which is how the counting steps move one increment per tick.
                bool textEditOver = false;
                switch (animationState)
                {
                    // Steps 0, 2 and 4 each show one level's multiplier in a single tick and add
                    // it to correctAnswers; the odd step after each counts that level's points.
                    case 0:
                        level1x.text = "x" + pLevel1x;
                        correctAnswers += pLevel1x;
                        textEditOver = true;
                        break;
                    case 1:
                        // The label is parsed back on every tick, so it must start as an integer
                        // string. It rises by 50 per tick until it reaches or passes
                        // plevel1points; a target of 0 ends the step at once.
                        if (int.Parse(level1points.text) < plevel1points)
                        {
                            level1points.text = "" + (int.Parse(level1points.text) + 50);
                        }
                        else
                        {
                            // Colour unlock notices are checked only when this level scored
                            // points.
                            if(plevel1points > 0)
                            {
                                notifyAvatarColorUnlockables();
                            }

                            // Star 0 needs at least 4 correct answers counted so far, so it can
                            // light after level 1, 2 or 3. Reading StarOn first keeps its sound to
                            // one play, even though steps 3 and 5 repeat the check.
                            if (correctAnswers >= 4 && pStars[0] == true)
                            {
                                if (stars[0].GetComponent<Animator>().GetInteger("StarOn") != 1)
                                {
                                    soundManager.playSound("stars");
                                }
                                stars[0].GetComponent<Animator>().SetInteger("StarOn", 1);
                            }
                            soundManager.playSound("sum");
                            textEditOver = true;
                        }
                        break;
                    case 2:
                        level2x.text = "x" + pLevel2x;
                        correctAnswers += pLevel2x;
                        textEditOver = true;
                        break;
                    case 3:
                        // Same as step 1 for level 2; correctAnswers now includes both levels, so
                        // multipliers of 2 and 3 give 5 and light star 0 here.
                        if (int.Parse(level2points.text) < plevel2points)
                        {
                            level2points.text = "" + (int.Parse(level2points.text) + 50);
                        }
                        else
                        {
                            if (plevel2points > 0)
                            {
                                notifyAvatarColorUnlockables();
                            }

                            if (correctAnswers >= 4 && pStars[0] == true)
                            {
                                if (stars[0].GetComponent<Animator>().GetInteger("StarOn") != 1)
                                {
                                    soundManager.playSound("stars");
                                }
                                stars[0].GetComponent<Animator>().SetInteger("StarOn", 1);
                            }
                            soundManager.playSound("sum");
                            textEditOver = true;
                        }
                        break;
                    case 4:
                        level3x.text = "x" + pLevel3x;
                        correctAnswers += pLevel3x;
                        textEditOver = true;
                        break;
                    case 5:
                        // Same as step 1 for level 3.
                        if (int.Parse(level3points.text) < plevel3points)
                        {
                            level3points.text = "" + (int.Parse(level3points.text) + 50);
                        }
                        else
                        {
                            if (plevel3points > 0)
                            {
                                notifyAvatarColorUnlockables();
                            }

                            if (correctAnswers >= 4 && pStars[0] == true)
                            {
                                if (stars[0].GetComponent<Animator>().GetInteger("StarOn") != 1)
                                {
                                    soundManager.playSound("stars");
                                }
                                stars[0].GetComponent<Animator>().SetInteger("StarOn", 1);
                            }
                            soundManager.playSound("sum");
                            textEditOver = true;
                        }
                        break;
                    case 6:
                        // Seconds count up by 5 per tick, with 5 points shown per counted second.
                        // For 23 s the ticks show 5, 10, 15 and 20 s, and the tick that reaches 25
                        // replaces it with the exact 23 s and pRemainingTimePoints. A value of 0
                        // ends the step on its first tick.
                        if (pRemainingTimeSecondsText < pRemainingTimeSeconds)
                        {
                            pRemainingTimeSecondsText += 5;
                            remainingTimePoints.text = "" + (pRemainingTimeSecondsText) * 5;
                            remainingTimeSeconds.text = (pRemainingTimeSecondsText) + "s";
                        }
                        if (pRemainingTimeSecondsText >= pRemainingTimeSeconds)
                        {
                            soundManager.playSound("sum");
                            textEditOver = true;
                            remainingTimeSeconds.text = (pRemainingTimeSeconds) + "s";
                            remainingTimePoints.text = "" + pRemainingTimePoints;
                        }

                        // Star 1 lights once the counted seconds exceed 55% of
                        // ptotalTimeForAnswering, e.g. 35 of 60 s gives 0.58. Because it uses the
                        // counted value, it can light partway through the count.
                        if (pRemainingTimeSecondsText / (float)ptotalTimeForAnswering > 0.55f && pStars[1] == true)
                        {
                            if(stars[1].GetComponent<Animator>().GetInteger("StarOn") != 1)
                            {
                                soundManager.playSound("stars");
                            }
                            stars[1].GetComponent<Animator>().SetInteger("StarOn", 1);
                        }
                        break;
                    case 7:
                        // Power-up and luck bonuses count up by 10 per tick and play no sound when
                        // done.
                        if (int.Parse(powerUpBonusPoints.text) < pPowerUpBonusPoints)
                        {
                            powerUpBonusPoints.text = "" + (int.Parse(powerUpBonusPoints.text) + 10);
                        }
                        else
                        {
                            textEditOver = true;
                        }
                        break;
                    case 8:
                        if (int.Parse(luckBonusPoints.text) < pLuckBonusPoints)
                        {
                            luckBonusPoints.text = "" + (int.Parse(luckBonusPoints.text) + 10);
                        }
                        else
                        {
                            textEditOver = true;
                        }
                        break;
                    case 9:
                        // Win points count up by 100 per tick. Once done, star 2, the held-back
                        // outcome counter and any first-play unlocks are shown in the same tick.
                        if (int.Parse(winPoints.text) < pWinPoints)
                        {
                            winPoints.text = "" + (int.Parse(winPoints.text) + 100);
                        }
                        else
                        {
                            if (pStars[2] == true)
                            {
                                if (stars[2].GetComponent<Animator>().GetInteger("StarOn") != 1)
                                {
                                    soundManager.playSound("stars");
                                }
                                stars[2].GetComponent<Animator>().SetInteger("StarOn", 1);
                            }


                            // Reverses the decrement made in setValues, so the counter now shows
                            // the full value passed in.
                            switch (pwinloseordraw)
                            {
                                //loses
                                case -1:
                                    this.pLoses += 1;
                                    break;
                                //draws
                                case 0:
                                    this.pDraws += 1;
                                    break;
                                //wins
                                case 1:
                                    this.pWins += 1;
                                    break;
                                default:
                                    break;
                            }

                            wins.text = GameSummaryController.makeThreeDigitNumber(this.pWins);
                            draws.text = GameSummaryController.makeThreeDigitNumber(this.pDraws);
                            loses.text = GameSummaryController.makeThreeDigitNumber(this.pLoses);

                            // A combined win and draw total of 1 or 5 selects a game-mode unlock.
                            // The notify flag is cleared when the notice is shown so it appears
                            // only once, and nothing shows without a game-state manager. Both
                            // game-type names must be keys of unlockables.
                            if (pWins + pDraws == 1)
                            {
                                if (GameMechanics.gameStatesManager != null)
                                {
                                    if (GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[GameType.STANDARD_GAME.ToString()].notify == true)
                                    {
                                        GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[GameType.STANDARD_GAME.ToString()].notify = false;
                                        unlockableText.text = LanguageSwitcher.instance.translationDictionary["standard game"].getTranslation(LanguageSwitcher.currentLang);
                                        unlockableNotificationAnimator.SetTrigger("Unlock");
                                        //standard game
                                    }
                                }
                            }
                            else if (pWins + pDraws == 5)
                            {
                                if (GameMechanics.gameStatesManager != null)
                                {
                                    if (GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[GameType.RANKING_GAME.ToString()].notify == true)
                                    {
                                        GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[GameType.RANKING_GAME.ToString()].notify = false;
                                        unlockableText.text = LanguageSwitcher.instance.translationDictionary["ranking game"].getTranslation(LanguageSwitcher.currentLang);
                                        unlockableNotificationAnimator.SetTrigger("Unlock");
                                        //ranking game
                                    }
                                }
                            }

                            soundManager.playSound("sum");
                            textEditOver = true;
                        }
                        break;
                    case 10:
                        // This step takes up to three ticks. The first plays the distinction
                        // effects and clears pStars[3], the caller's own array, so the flag is
                        // cleared for the caller too. The next sets the points label to 1000 and
                        // zeroes pDistinctionPoints, and the last ends the step. Without a
                        // distinction, only the last applies.
                        if (pStars[3] == true)
                        {
                            soundManager.playSound("distinction");
                            distinction.gameObject.GetComponent<Animator>().SetInteger("NewRecord", 2);
                            for (int i = 0; i < 3; i++)
                            {
                                stars[i].GetComponent<Animator>().SetInteger("Distinction", 1);
                            }
                            pStars[3] = false;
                        }
                        else if (pDistinctionPoints > 0)
                        {
                            pDistinctionPoints = 0;
                            distinctionPoints.text = "" + 1000;
                        }
                        else
                        {
                            textEditOver = true;
                        }
                        break;
                    case 11:
                        if (distinction.gameObject.GetComponent<Animator>().GetInteger("NewRecord") == 1)
                        {
                        }

                        // Session points count up by 100 per tick and are then set to the exact
                        // total; the new-record label can appear only after the count.
                        if (int.Parse(sessionPoints.text) < pSessionPoints)
                        {
                            sessionPoints.text = "" + (int.Parse(sessionPoints.text) + 100);
                        }
                        else
                        {
                            sessionPoints.text = "" + pSessionPoints;
                            if (pNewRecordText)
                            {
                                newRecordText.gameObject.SetActive(true);
                            }
                            textEditOver = true;
                        }
                        break;
                    case 12:
                        // XP counts up by 100 per tick from the pre-session value written in
                        // setValues, then is set to the exact total.
                        if (int.Parse(xpPoints.text) < pXpPoints)
                        {
                            xpPoints.text = "" + (int.Parse(xpPoints.text) + 100);
                        }
                        else
                        {
                            xpPoints.text = "" + pXpPoints;
                            textEditOver = true;
                        }

                        // The fraction is taken before any level-up below, so a tick that crosses
                        // a threshold shows the new level's small remainder, e.g. 10100 gives
                        // 0.02.
                        float xpSliderValue = (int.Parse(xpPoints.text) % 5000) / 5000f;
                        // Reaching the threshold exactly is a level-up, as in the level formula. Only
                        // one level is gained per frame, but repeated frames catch up if the XP
                        // spans several levels.
                        if (int.Parse(xpPoints.text) >= pNextLevelXpPoints)
                        {
                            soundManager.playSound("level_up");
                            // Each level-up raises the threshold by one 5000 step and the shown
                            // level by one, parsed back from its label.
                            pNextLevelXpPoints = pNextLevelXpPoints + 5000;
                            nextLevelXpPoints.text = "" + pNextLevelXpPoints;
                            currentXpLevel.text = "" + (1 + int.Parse(currentXpLevel.text));

                            // Title rebuilt from the account's stored values and translated as in
                            // setValues; genius titles have their stored prefix cleared.
                            if (UserAccountManager.loggedUserA.gameSession.overallStatistics.title == "genius" || UserAccountManager.loggedUserA.gameSession.overallStatistics.title == "geniusz")
                            {
                                UserAccountManager.loggedUserA.gameSession.overallStatistics.titleprefix = "";
                            }

                            title.text = "";
                            if (UserAccountManager.loggedUserA.gameSession.overallStatistics.titleprefix.Length != 0)
                            {
                                title.text += "" + LanguageSwitcher.instance.translationDictionary[UserAccountManager.loggedUserA.gameSession.overallStatistics.titleprefix].getTranslation(LanguageSwitcher.currentLang) + " ";
                            }
                            title.text += LanguageSwitcher.instance.translationDictionary[UserAccountManager.loggedUserA.gameSession.overallStatistics.title].getTranslation(LanguageSwitcher.currentLang);

                            xpSlider.gameObject.GetComponent<Animator>().SetTrigger("LevelUp");
                            // The new level selects the unlock notice, and levels not listed show
                            // none. Each key used must exist in translationDictionary.
                            switch (int.Parse(currentXpLevel.text))
                            {
                                case 2:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["survival game"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    break;
                                case 3:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new background"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockBackground
                                    break;
                                case 5:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new card reverse"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockCardReverse
                                    break;
                                case 7:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 9:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 10:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new background"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockBackground
                                    break;
                                case 12:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new card reverse"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockCardReverse
                                    break;
                                case 14:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new card reverse"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockCardReverse
                                    break;
                                case 15:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 17:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 20:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 22:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new card reverse"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockCardReverse
                                    break;
                                case 25:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockAvatar
                                    break;
                                case 30:
                                    unlockableText.text = LanguageSwitcher.instance.translationDictionary["new background"].getTranslation(LanguageSwitcher.currentLang);
                                    unlockableNotificationAnimator.SetTrigger("Unlock");
                                    //unlockBackground
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Set on every tick of this step, whether the count has finished or not.
                        xpSlider.value = xpSliderValue;
                        break;
                    // Resting state: textEditOver stays false, so animationState remains 13 and
                    // later ticks do nothing.
                    case 13:
                        break;
                }
                // A finished step moves on and waits 0.4 s. delayTimer is reset after every tick,
                // so at frame times above a millisecond a tick runs every frame.
                if (textEditOver)
                {
                    animationState += 1;
                    waitTimer = 0.4f;
                }
                delayTimer = 0.001f;
            }
        }
    }

    /// <summary>
    /// Adds extra points to both the session and XP totals and moves back to step 11, so those
    /// counts resume from the values already shown. pNextLevelXpPoints is unchanged, so step 12
    /// still levels up at the same threshold.
    /// </summary>
    public void addPoints(int points)
    {
        animationState = 11;
        pSessionPoints += points;
        pXpPoints += points;
    }

    /// <summary>
    /// Runs only when a game-state manager exists. Each colour is tested in its own if, so every
    /// flagged colour has its flag cleared, and any number of them leads to a single "new avatar
    /// color" notice.
    /// </summary>
    public void notifyAvatarColorUnlockables()
    {
        if (GameMechanics.gameStatesManager != null)
        {
            bool unlocked = false;
            if (notifyAvatarColorUnlockable(ColorType.Red))
            {
                unlocked = true;
            }
            if (notifyAvatarColorUnlockable(ColorType.Orange))
            {
                unlocked = true;
            }
            if (notifyAvatarColorUnlockable(ColorType.Yellow))
            {
                unlocked = true;
            }
            if (notifyAvatarColorUnlockable(ColorType.Green))
            {
                unlocked = true;
            }
            if (notifyAvatarColorUnlockable(ColorType.Blue))
            {
                unlocked = true;
            }
            if (notifyAvatarColorUnlockable(ColorType.Purple))
            {
                unlocked = true;
            }
            if (unlocked)
            {
                unlockableText.text = LanguageSwitcher.instance.translationDictionary["new avatar color"].getTranslation(LanguageSwitcher.currentLang);
                unlockableNotificationAnimator.SetTrigger("Unlock");
                //unlockAvatarColors
            }
        }
    }

    /// <summary>
    /// Returns true and clears notify when this colour's unlockable still had it set, so a later
    /// call for the same colour returns false. The colour's name must be a key of unlockables.
    /// </summary>
    private bool notifyAvatarColorUnlockable(ColorType color)
    {
        if (GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[color.ToString()].notify == true)
        {
            GameMechanics.gameStatesManager.playerA.gameSession.overallStatistics.unlockables[color.ToString()].notify = false;
            return true;
        }
        return false;
    }
}
