/*
 * Acts as the persistent singleton that sets up the player and the opponents. Start reads the
 * package name, applies the premium state and picks a save folder. It then loads saved real users,
 * importing them from the sibling package's folder when none exist, loads or creates the bot
 * accounts, shuffles a survival order, and may build a schedule of bot-versus-bot training
 * matches. Menu code then calls assignOpponentAndPlay, which fills UserAccountManager.loggedUserB
 * according to gameType and loads the game scene. State is shared through the static instance and
 * savepath fields and through UserAccountManager.loggedUserA and loggedUserB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Net;
using System.IO;

public class PlayerManager : MonoBehaviour {

    /// <summary>
    /// Set by chooseSavePath: true when the persistent data folder already existed or could be
    /// created, false when the method went on to the Android internal-files lookup.
    /// </summary>
    public bool useVisibleSavePath;
    /// <summary>
    /// Static so that every reader sees the folder chosen by chooseSavePath; Start rewrites it for
    /// a moment while importing saves from the sibling package and then restores it.
    /// </summary>
    public static string savepath = string.Empty;

    /// <summary>
    /// When true, HasConnectionAd skips the web check and returns overrideNetworkTrueOrFalse
    /// instead.
    /// </summary>
    public bool overrideNetwork = false;
    public bool overrideNetworkTrueOrFalse = false;
    public bool disableVideoAds = false;
    public bool disableBannerAds = false;

    public GameType gameType;
    //1 - tryb szybkiej gry - gracz dostaje losowego przeciwnika
    //2 - tryb gry survival - przeciwnicy pojawiają się jeden po drugim
    //3 - tryb standardowej gry - gracz wybiera sobie przeciwnika z listy
    //4 - tryb gry rankingowej - można zmienić przeciwnika w miarę pnięcia się w rankingu, zaczyna się od kilku botów w gorszej sytuacji, potem staje się jednym botem, walczącym na równi z graczem od tej pory

    public UnityEngine.UI.Image gameTitle;

    public UnityEngine.UI.Button buyPremium;
    public UnityEngine.UI.Text androidPackage;
    /// <summary>
    /// Copied from androidPackage.text in Start before chooseSavePath runs, because the save-path
    /// fallback builds a folder path from it.
    /// </summary>
    private string package;
    /// <summary>
    /// Indices into userAccountManager.fakeLocalUsers, refilled by assignStandardGameOpponents;
    /// getOpponent checks it so that the same bot is not picked twice.
    /// </summary>
    public List<int> standardGameOpponentsToAssign = new List<int>();

    public UserAccountManager userAccountManager;
    /// <summary>
    /// Indices into fakeLocalUsers, not references, kept in shuffled order; assignNextSurvivalGame
    /// moves the front entry to the back. They resolve against the list's order at the time of use.
    /// </summary>
    public List<int> survivalUsers = new List<int>();

    /// <summary>
    /// Kept between calls, so if no standard-game toggle is on, or no ranking button matches, the
    /// opponent from the previous call is used again.
    /// </summary>
    private UserAccount chosenRankingGameOpponent;

    public UserTrainingSimulation training = null;
    public bool doTraining = false;
    public bool debugTraining = false;
    public bool exportStatistics = false;
    public bool maxSpeedFPS = false;
    public bool maxSpeedTimeScale = false;


    public int automaticWinOrLose = 0; //0 - default AI player card game, 1 - automatic win, 2 - automatic lose
    public bool disableAnimatorsAndRenderers;

    public Premium isPremium;

    /// <summary>
    /// Holds the extra training opponents; a simulation whose userB is 50, 51 or 52 refers to
    /// tmpBots[0], [1] or [2].
    /// </summary>
    public List<UserAccount> tmpBots = new List<UserAccount>();

    public static PlayerManager instance;

    public bool initialized = false;

    public bool showFPS;

    //CHEAT MODE
    public bool cheatMode;
    private int cheatModeCounter = 5;

    public bool cheatModeCardAnswer;

    /// <summary>
    /// Turns off every collected Text and Image under root whose color alpha is exactly 0 and turns
    /// all the others on. includeInactive is false, so components on inactive objects are not
    /// collected and keep their current enabled state.
    /// </summary>
    public static void optimize(GameObject root)
    {
        Text[] texts = root.GetComponentsInChildren<Text>(false);
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].color.a == 0)
            {
                texts[i].enabled = false;
            }
            else
            {
                texts[i].enabled = true;
            }
        }
        UnityEngine.UI.Image[] images = root.GetComponentsInChildren<UnityEngine.UI.Image>(false);
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].color.a == 0)
            {
                images[i].enabled = false;
            }
            else
            {
                images[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Walks the whole hierarchy below g, including inactive children, because iterating a
    /// Transform visits all of them. A Text or Image is enabled only when its alpha is nonzero and
    /// its object is active both in the hierarchy and by itself. Unlike optimize, this also
    /// switches off components that sit on inactive objects.
    /// </summary>
    public static void optimizeRecursive(GameObject g)
    {
        Text text = g.GetComponent<Text>();
        if (text != null)
        {
            if (text.color.a == 0 || text.gameObject.activeInHierarchy == false || text.gameObject.activeSelf == false)
            {
                text.enabled = false;
            }
            else
            {
                text.enabled = true;
            }
        }
        UnityEngine.UI.Image image = g.GetComponent<UnityEngine.UI.Image>();
        if (image != null)
        {
            if (image.color.a == 0 || image.gameObject.activeInHierarchy == false || image.gameObject.activeSelf == false)
            {
                image.enabled = false;
            }
            else
            {
                image.enabled = true;
            }
        }

        foreach (Transform child in g.transform)
        {
            optimizeRecursive(child.gameObject);
        }
    }

    /// <summary>
    /// Keeps this object alive across scene loads and caps rendering at 60 frames per second.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Picks savepath in up to three steps. First it tries the engine's persistent data folder, if
    /// that exists or can be created. Otherwise it uses the Android internal files folder found
    /// through JNI, or a folder built from package when that lookup returns null. If the later
    /// steps throw, it goes back to the persistent data folder. useVisibleSavePath records whether
    /// the first step succeeded.
    /// </summary>
    public void chooseSavePath()
    {
        Debug.Log("persistentDataPath" + UnityEngine.Application.persistentDataPath);
        savepath = UnityEngine.Application.persistentDataPath;
        useVisibleSavePath = true;
        try
        {
            if (!Directory.Exists(savepath))
            {
                Directory.CreateDirectory(savepath + "/");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Exception Directory.CreateDirectory PlayerManager.savepath " + savepath + ex.ToString());
            useVisibleSavePath = false;
        }

        

        // Returning here keeps the persistent data folder and skips the JNI lookup entirely.
        if (useVisibleSavePath == true)
        {
            return;
        }

        try
        {
            // Resolves getFilesDir and File.getAbsolutePath by name and signature, then calls them
            // on the current activity to read the absolute path of internal storage.
            IntPtr context = AndroidJNI.FindClass("android/content/ContextWrapper");
            IntPtr method_getFilesDir = AndroidJNIHelper.GetMethodID(context, "getFilesDir", "()Ljava/io/File;");

            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    IntPtr file = AndroidJNI.CallObjectMethod(obj_Activity.GetRawObject(), method_getFilesDir, new jvalue[0]);
                    IntPtr class_File = AndroidJNI.FindClass("java/io/File");
                    IntPtr method_getAbsolutePath = AndroidJNIHelper.GetMethodID(class_File, "getAbsolutePath", "()Ljava/lang/String;", false);
                    savepath = AndroidJNI.CallStringMethod(file, method_getAbsolutePath, new jvalue[0]);

                    if (savepath != null)
                    {
                        Debug.Log("Got internal path: " + savepath);
                    }
                    else
                    {
                        Debug.Log("Using fallback path");
                        // Built from the package identifier that Start reads, so package must be
                        // set before this method runs.
                        savepath = "/data/data/" + package + "/files";
                    }
                }
            }
        }catch (Exception ex)
        {
            Debug.Log("catching exception method_getAbsolutePath " + ex.ToString());
            // On any failure in the JNI block the method ends here, without the directory check
            // below.
            savepath = Application.persistentDataPath;
            return;
        }

        try
        {
            if (!Directory.Exists(savepath))
            {
                Directory.CreateDirectory(savepath + "/");
            }
        }
        catch(Exception ex)
        {
            Debug.Log("Directory.CreateDirectory PlayerManager.savepath " + savepath + ex.ToString());
            // If the internal folder cannot be created, savepath goes back to the persistent data
            // folder without trying to create it again.
            savepath = Application.persistentDataPath;
        }
        Debug.Log("savepath : " + savepath);
    }

        /// <summary>
        /// Used to generate the game opponent for Standard Game
        /// 
        /// </summary>
    public void assignStandardGameOpponents()
    {
        // Starts from an empty list and then draws two easy, two medium and two hard bots, so six
        // distinct indices end up in standardGameOpponentsToAssign.
        standardGameOpponentsToAssign = new List<int>();
        int remainEasy = 0;
        int remainMedium = 0;
        int remainHard = 0;
        for (int i = 0; i < 2; i++)
        {
            remainEasy += getOpponent("easy");
        }
        for (int i = 0; i < 2; i++)
        {
            remainMedium += getOpponent("medium");
        }
        for (int i = 0; i < 2; i++)
        {
            remainHard += getOpponent("hard");
        }

        //fillRanking dont overlap so all opponents will be assigned
        fillRanking("medium", "hard", remainEasy);
        fillRanking("easy", "hard", remainMedium);
        fillRanking("easy", "medium", remainHard);
    }

    //get first from diff1, then from diff2 then from diff1 then from diff2 etc. till remain are filled
    public void fillRanking(string diff1, string diff2, int remain)
    {
        // The loop counter is also advanced inside the body when a second draw follows, and the i
        // < remain check keeps that second draw within remain. For example, with remain 3 and
        // diff1 draws returning 0: i=0 draws diff1 and then diff2 at i=1; i=2 draws diff1; i=3
        // then stops the second draw.
        for(int i = 0; i < remain; i++)
        {
            if(getOpponent(diff1) == 0)
            {
                i++;
                if (i < remain)
                {
                    getOpponent(diff2);
                }
            }
            else
            {
                if (getOpponent(diff2) == 0)
                {
                    i++;
                    if (i < remain)
                    {
                        getOpponent(diff2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws random indices from 0 to 46 until one points at a bot of the requested difficulty that
    /// is not yet in standardGameOpponentsToAssign, then adds that index and returns 0. The loop
    /// exits only on such a match, so the difficulty must still have an unused bot among the first
    /// 47 entries of fakeLocalUsers.
    /// </summary>
    public int getOpponent(string difficulty)
    {
        int player = -1;
        while (true)
        {
            int which = UnityEngine.Random.Range(0, 47);
            if (userAccountManager.fakeLocalUsers[which].bot.difficulty == difficulty && !standardGameOpponentsToAssign.Contains(which))
            {
                player = which;
                break;
            }
        }
        if (player != -1)
        {
            standardGameOpponentsToAssign.Add(player);
            return 0;
        }
        else
        {
            return 1;
        }

    }

    public void enableOrDisableCheatMode()
    {
    }

    /// <summary>
    /// Flips showFPS on each call.
    /// </summary>
    public void enableOrDisableFPS()
    {
        if(showFPS == true)
        {
            showFPS = false;
            return;
        }
        showFPS = true;
    }

    /// <summary>
    /// Sets UserAccountManager.loggedUserB according to gameType and starts the game scene. Quick,
    /// survival and standard games load at once through the shared code after the switch. The
    /// ranking game returns early and loads from a coroutine after the button slide delay. A
    /// gameType that matches no case still reaches the scene load, with loggedUserB unchanged.
    /// </summary>
    public void assignOpponentAndPlay()
    {
        if (HasConnection())
        {
            switch (gameType)
            {
                //in quick game generator picks opponent randomly from local opponents list
                case GameType.QUICK_GAME:
                    {
                        //generate opponent for player, basing on his experience, what is the next opponent which should encounter, if he has never played before, give him very easy opponents, otherwise it should be given nearby opponent on his ladder in regard to xp

                        instance.userAccountManager.fakeLocalUsers.Sort(delegate (UserAccount i1, UserAccount i2) { return i1.gameSession.overallStatistics.xpPoints.CompareTo(i2.gameSession.overallStatistics.xpPoints); });

                        // After the sort by ascending xp, a player with fewer than five quick
                        // games meets the bots in that order: game 0 gets the lowest-xp bot, game
                        // 1 the next, and so on. This indexing needs fakeLocalUsers to hold at
                        // least five entries.
                        if (UserAccountManager.loggedUserA.quickgamesPlayed < 5)
                        {
                            UserAccountManager.loggedUserB = userAccountManager.fakeLocalUsers[UserAccountManager.loggedUserA.quickgamesPlayed];
                        }
                        else
                        {
                            // Next(Count - 3) yields 0 to Count - 4, so the three highest-xp bots
                            // are never drawn; with 50 bots the pick is one of indices 0 to 46. A
                            // new System.Random is created on each call.
                            UserAccountManager.loggedUserB = userAccountManager.fakeLocalUsers[new System.Random().Next(userAccountManager.fakeLocalUsers.Count - 3)];
                        }

                        break;
                    }

                case GameType.SURVIVAL_MODE:
                    {
                        assignNextSurvivalGame();
                        break;
                    }

                //in standard let player choose opponents or generate random opponents
                case GameType.STANDARD_GAME:
                    {
                        // Takes the user of the first profile button whose Toggle is on; any later
                        // toggles are ignored.
                        for (int i = 0; i < StandardGameScreenController.instance.profileButtons.Length; i++)
                        {
                            if (StandardGameScreenController.instance.profileButtons[i].GetComponent<UnityEngine.UI.Toggle>().isOn)
                            {
                                chosenRankingGameOpponent = StandardGameScreenController.instance.profileButtons[i].GetComponent<StandardGameButtonController>().user;
                                break;
                            }
                        }
                        UserAccountManager.loggedUserB = chosenRankingGameOpponent;
                        break;
                    }

                case GameType.RANKING_GAME:
                    {
                        for (int i = 0; i < RankingGameScreenController.instance.profileButtons.Length; i++)
                        {
                            // Selects the button whose displayed rank number is one less than the
                            // player's rank, that is, the opponent one place above; with rank 5
                            // the button showing 4 is chosen. int.Parse throws if a button's text
                            // is not a plain integer.
                            if (UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank - 1 == int.Parse(RankingGameScreenController.instance.profileButtons[i].GetComponent<RankingGameButtonController>().rankingNum.text))
                            {
                                chosenRankingGameOpponent = RankingGameScreenController.instance.profileButtons[i].GetComponent<RankingGameButtonController>().user;
                                break;
                            }
                        }

                        UserAccountManager.loggedUserB = chosenRankingGameOpponent;
                        RankingGameScreenController.instance.onPlayClicked();
                        // The scene load waits so the ranking buttons can finish sliding, and the
                        // return skips the immediate load below.
                        StartCoroutine(LoadGameScene());

                        return;
                      
                    }
            }
            MainMenuController.instance.panelTitle.SetActive(false);
            LevelLoader.instance.LoadGameScene();
        }
        else
        {
            MainMenuController.instance.networkErrorScreen.SetActive(true);
        }
    }
    /// <summary>
    /// Waits buttonSlideTime in real seconds, unaffected by Time.timeScale, then hides the title
    /// panel and loads the game scene, the same steps as the immediate path in
    /// assignOpponentAndPlay.
    /// </summary>
    IEnumerator LoadGameScene()
    {
        print(Time.time);
        yield return new WaitForSecondsRealtime(RankingGameScreenController.buttonSlideTime);
        print(Time.time);
        MainMenuController.instance.panelTitle.SetActive(false);
        LevelLoader.instance.LoadGameScene();
    }

    /// <summary>
    /// Takes the bot at the front of survivalUsers as the opponent and moves its index to the back,
    /// so the shuffled order repeats as a cycle. With the order 7, 2, 9 the calls give 7, then 2,
    /// then 9, then 7 again. Throws if survivalUsers is empty.
    /// </summary>
    public void assignNextSurvivalGame()
    {
        UserAccountManager.loggedUserB = userAccountManager.fakeLocalUsers[survivalUsers[0]];
        int remove = survivalUsers[0];
        survivalUsers.RemoveAt(0);
        survivalUsers.Add(remove);
    }

    /// <summary>
    /// Marks the player as premium, refreshes the avatar screen's button if that screen exists,
    /// stores the flag through MainMenuController.SetPremium(1) and hides the buy button; setToFree
    /// mirrors this with 0 and a shown button.
    /// </summary>
    public void setToPremium()
    {
        isPremium = Premium.Premium;
        if (AvatarManager.instance != null)
        {
            AvatarManager.instance.showAcceptOrBuyPremiumButton();
        }
        MainMenuController.SetPremium(1);
        if (buyPremium != null && buyPremium.gameObject != null)
        {
            buyPremium.gameObject.SetActive(false);
        }

    }

    public void setToFree()
    {
        isPremium = Premium.Free;
        if (AvatarManager.instance != null)
        {
            AvatarManager.instance.showAcceptOrBuyPremiumButton();
        }
        MainMenuController.SetPremium(0);
        if (buyPremium != null && buyPremium.gameObject != null)
        {
            buyPremium.gameObject.SetActive(true);
        }

    }

    public static Boolean HasConnection()
    {
        return true;
    }

    /// <summary>
    /// Fetches resource and returns at most its first 80 characters when the status is 200 to 298.
    /// It returns an empty string for any other status or any exception during the request. The
    /// request object is created before the try, so an address that Create rejects throws to the
    /// caller instead of returning empty.
    /// </summary>
    public static string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document
                        char[] cs = new char[80];
                        // A single Read may fill fewer than 80 slots; the untouched slots stay
                        // '\0' and are still appended, so a successful result is always 80
                        // characters long.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }
    //return internet reachable state for ads
    public static Boolean HasConnectionAd()
    {
        if (instance.overrideNetwork == true)
        {
            return instance.overrideNetworkTrueOrFalse;
        }
        try
        {
            string HtmlText = GetHtmlFromUri("http://google.com");
            if (HtmlText == string.Empty)
            {
                return false;
                //No connection
            }
            else if (!HtmlText.Contains("schema.org/WebPage"))
            {
                return false;
                //Redirecting since the beginning of googles html contains that 
                //phrase and it was not found
            }
            else
            {
                return true;
                //success
            }
        }
        catch (Exception ex)
        {
            Debug.Log("HasConnection exception Unity ex-quiz-me: " + ex);
            return false;
            // Error
        }
    }

    /// <summary>
    /// Runs the setup in a fixed order. instance is set first so the static helpers can use it,
    /// package is read before chooseSavePath, and chooseSavePath runs before any profile load. The
    /// import block below depends on this order, because it switches savepath around
    /// LoadRealLocalUserProfiles.
    /// </summary>
    void Start()
    {
        instance = this;

        package = androidPackage.text;

        //set premium
        if(MainMenuController.GetPremium() == 1 || isPremium == Premium.Premium)
        {
            setToPremium();
        }

        // Shows the buy button only for free players; when premium applies, setToPremium above has
        // already hidden it.
        if(isPremium == Premium.Premium)
        {
            if (buyPremium != null && buyPremium.gameObject != null)
            {
                buyPremium.gameObject.SetActive(false);
            }
        }
        else
        {
            if (buyPremium != null && buyPremium.gameObject != null)
            {
                buyPremium.gameObject.SetActive(true);
            }
        }

        //create or open account manager

        chooseSavePath();

        // A new manager on each Start; the code below fills its realLocalUsers and fakeLocalUsers
        // lists.
        userAccountManager = new UserAccountManager();

        try
        {
            userAccountManager.LoadRealLocalUserProfiles();
            UserAccountManager.loggedUserA = null;

            // The loop does not stop at a match, so if several saved users are flagged as logged,
            // the last one becomes loggedUserA. Each user's seen-list file is named from the
            // nickname plus a fixed suffix and is loaded only if that file exists.
            for (int i = 0; i < userAccountManager.realLocalUsers.Count; i++)
            {
                if (userAccountManager.realLocalUsers[i].logged == true)
                {
                    UserAccountManager.loggedUserA = userAccountManager.realLocalUsers[i];
                }

                userAccountManager.realLocalUsers[i].seenListFileName = userAccountManager.realLocalUsers[i].nickname + "sList.dalsarel";
                if (UserAccount.myFileExist(userAccountManager.realLocalUsers[i].seenListFileName))
                {
                    userAccountManager.realLocalUsers[i].loadSeenCodesList();
                    userAccountManager.realLocalUsers[i].applySeenTo1080List();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("No saved users Exception " + ex.ToString());
            // Any load failure drops partial results and carries on with no real users, which also
            // opens the way for the import attempt below.
            userAccountManager.realLocalUsers = new List<UserAccount>();
        }


        // Only when the current package has no saved users: savepath is pointed at the sibling
        // package's folder and users are loaded from there. savepath is then switched back and the
        // imported users are saved under this package's folder; if nothing loaded, nothing is
        // saved. The other package branch below swaps the folder names the other way round.
        if(androidPackage.text == "com.melrivex.exquizme")
        {
            if (userAccountManager.realLocalUsers.Count == 0)
            {
                try
                {
                    if (savepath.Contains("exquizme"))
                    {
                        savepath = savepath.Replace("exquizme", "exquizmefree");
                    }
                    else if (savepath.Contains("eX-QUIZ-Me"))
                    {
                        savepath = savepath.Replace("eX-QUIZ-Me", "eX-QUIZ-Me Free");
                    }
                    Debug.Log("save importing, path " + savepath);
                    userAccountManager.LoadRealLocalUserProfiles();
                    UserAccountManager.loggedUserA = null;

                    for (int i = 0; i < userAccountManager.realLocalUsers.Count; i++)
                    {
                        // Here the first logged user wins, unlike the main load loop above, which
                        // keeps the last.
                        if (userAccountManager.realLocalUsers[i].logged == true)
                        {
                            UserAccountManager.loggedUserA = userAccountManager.realLocalUsers[i];
                            break;
                        }
                    }
                    Debug.Log("UserAccountManager imported");
                }
                catch (Exception ex)
                {
                    Debug.Log("No import Exception " + ex.ToString());
                }

                try
                {
                    // The shorter folder name is also a substring of the longer one, so this check
                    // matches the swapped path and the replace turns it back.
                    if (savepath.Contains("exquizme"))
                    {
                        savepath = savepath.Replace("exquizmefree", "exquizme");
                    }
                    else if (savepath.Contains("eX-QUIZ-Me"))
                    {
                        savepath = savepath.Replace("eX-QUIZ-Me Free", "eX-QUIZ-Me");
                    }
                    Debug.Log("save path revert, path " + savepath);
                    // Saving happens only after savepath is restored, so imported users are
                    // written to this package's own folder.
                    if (userAccountManager.realLocalUsers.Count != 0)
                    {
                        userAccountManager.SaveRealLocalUserProfiles();
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("save import Exception " + ex.ToString());
                }
            }
        }
        else if(androidPackage.text == "com.melrivex.exquizmefree")
        {
            if (userAccountManager.realLocalUsers.Count == 0)
            {
                try
                {
                    if (savepath.Contains("exquizmefree"))
                    {
                        savepath = savepath.Replace("exquizmefree", "exquizme");
                    }
                    else if (savepath.Contains("eX-QUIZ-Me"))
                    {
                        savepath = savepath.Replace("eX-QUIZ-Me Free", "eX-QUIZ-Me");
                    }
                    Debug.Log("save importing, path " + savepath);
                    userAccountManager.LoadRealLocalUserProfiles();
                    UserAccountManager.loggedUserA = null;

                    for (int i = 0; i < userAccountManager.realLocalUsers.Count; i++)
                    {
                        if (userAccountManager.realLocalUsers[i].logged == true)
                        {
                            UserAccountManager.loggedUserA = userAccountManager.realLocalUsers[i];
                            break;
                        }
                    }
                    Debug.Log("UserAccountManager imported");
                }
                catch (Exception ex)
                {
                    Debug.Log("No import Exception " + ex.ToString());
                }

                try
                {
                    if (savepath.Contains("exquizme"))
                    {
                        savepath = savepath.Replace("exquizme", "exquizmefree");
                    }
                    else if (savepath.Contains("eX-QUIZ-Me"))
                    {
                        savepath = savepath.Replace("eX-QUIZ-Me", "eX-QUIZ-Me Free");
                    }
                    Debug.Log("save path revert, path " + savepath);
                    if (userAccountManager.realLocalUsers.Count != 0)
                    {
                        userAccountManager.SaveRealLocalUserProfiles();
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("save import Exception " + ex.ToString());
                }
            }
        }
        //remove bots from user accounts
        for (int i = 0; i < userAccountManager.realLocalUsers.Count; i++)
        {
            // Real players keep no bot data; only the fake accounts carry a bot, which the sort
            // and the training code below read.
            userAccountManager.realLocalUsers[i].bot = null;
        }

        //try load fake local user data, if impossible save default
        //szukamy zapisanych usersów
        //jeżeli nie ma -> tworzymy domyślnych
        try
        {
            // If loading throws while the list is still empty, the defaults are loaded and saved;
            // if it throws after some users were loaded, those users are kept as they are.
            userAccountManager.LoadFakeLocalUserProfiles();
            

        }
        catch (Exception ex)
        {
            Debug.Log("Exception " + ex.ToString());
            //create new users
            if (userAccountManager.fakeLocalUsers.Count == 0)
            {
                //Load default users and save

                userAccountManager.LoadDefaultFakeLocalUserProfiles();
                try
                {
                    // A failed save is only logged, and the defaults stay in memory for this
                    // session.
                    userAccountManager.SaveFakeLocalUserProfiles();
                }
                catch (Exception ex2)
                {
                    Debug.Log(ex2.ToString());
                }
            }
        }
        // Clears each bot's card list and adds each index from 0 to Count - 1 to survivalUsers,
        // which is then shuffled.
        for (int i = 0; i < userAccountManager.fakeLocalUsers.Count; i++)
        {
            if (userAccountManager.fakeLocalUsers[i].playerCardsArray1080 != null)
            {
                userAccountManager.fakeLocalUsers[i].playerCardsArray1080.Clear();
            }
            survivalUsers.Add(i);
        }
        MyUtils.Shuffle2(survivalUsers);       

        // Raised once the profiles and the survival order are ready, and before the menu is
        // initialized.
        initialized = true;
        if(MainMenuController.instance != null)
        {
            MainMenuController.instance.Initialize();
        }

        //obtain default opponent for quick game in order
        instance.userAccountManager.fakeLocalUsers.Sort(delegate (UserAccount i1, UserAccount i2) { return i1.bot.gamesToPlay.CompareTo(i2.bot.gamesToPlay); });

        // After the sort by ascending bot.gamesToPlay, the default opponent is the bot with the
        // fewest games to play, so every fake user must have a non-null bot here. After this sort,
        // the indices already stored in survivalUsers point at different bots than when they were
        // added.
        UserAccountManager.loggedUserB = userAccountManager.fakeLocalUsers[0];

        //------------------
        //training purposes
        //------------------

        //na potrzeby treningu doda się botów (żeby nie używać graczy
        //ten kod wykona się jedynie raz, gdy zostanie włączone dotraining

        if (doTraining)
        {
            // Copies three bots, taken by position after the sort, as extra opponents; they become
            // userB 50, 51 and 52 in training sessions.
            tmpBots.Add(new UserAccount(userAccountManager.fakeLocalUsers[8].bot));
            tmpBots.Add(new UserAccount(userAccountManager.fakeLocalUsers[23].bot));
            tmpBots.Add(new UserAccount(userAccountManager.fakeLocalUsers[39].bot));

            //------------------
            //training simulation match generator and executor
            //------------------
            training = new UserTrainingSimulation();

            //setup gamesToPlay array on native users
            for (int i = 0; i < userAccountManager.fakeLocalUsers.Count; i++)
            {
                // Each bot starts with the same quota in all three categories, its gamesToPlay
                // value; for example, 4 easy, 4 medium and 4 hard.
                userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j] = userAccountManager.fakeLocalUsers[i].bot.gamesToPlay;
                }
            }

            //for each adversary
            for (int i = 0; i < userAccountManager.fakeLocalUsers.Count; i++)
            {
                // playerPusher holds bot i and each opponent already paired with it, so no bot is
                // paired with itself or twice with the same opponent.
                List<int> playerPusher = new List<int>();
                playerPusher.Add(i);

                //for each opponents category
                for (int j = 0; j < 3; j++)
                {
                    //while there are opponents in that category
                    while (userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j] > 0)
                    {
                        int other = 0;
                        int rangeStart = 0;
                        // Category j draws opponents from a fixed index band, because Random.Range
                        // excludes its upper bound: 0 to 15 for j = 0, 16 to 32 for j = 1 and 33
                        // to 49 for j = 2. fakeLocalUsers therefore needs at least 50 entries.
                        int rangeEnd = 16;
                        if (j == 1)
                        {
                            rangeStart = 16;
                            rangeEnd = 33;
                        }
                        else if (j == 2)
                        {
                            rangeStart = 33;
                            rangeEnd = 50;
                        }

                        // cond is bot i's own category, used as the column of the opponent's quota
                        // that this game uses up. Example: if i is medium (cond 1) and j is 2,
                        // other is drawn from 33 to 49 and must still have gamesToPlayArray[1] >
                        // 0; the match then decrements i's [2] and other's [1].
                        int cond = 0;
                        if (userAccountManager.fakeLocalUsers[i].bot.difficulty.Equals("medium"))
                        {
                            cond = 1;
                        }
                        else if (userAccountManager.fakeLocalUsers[i].bot.difficulty.Equals("hard"))
                        {
                            cond = 2;
                        }
                        int timeout = 0;
                        //while opponents in category remain
                        while (userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j] > 0)
                        {
                            timeout++;
                            other = UnityEngine.Random.Range(rangeStart, rangeEnd);
                            
                            if (!playerPusher.Contains(other) && userAccountManager.fakeLocalUsers[other].bot.gamesToPlayArray[cond] > 0)
                            {
                                playerPusher.Add(other);
                                training.simulations.Add(new UserTrainingSimulation.TrainingSession(i, other));
                                userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j]--;
                                userAccountManager.fakeLocalUsers[other].bot.gamesToPlayArray[cond]--;
                                break;
                            }
                            // After 1200 failed draws, all remaining games of i in category j are
                            // booked against extra opponent 50 + j, which assignNextSimulation
                            // maps to tmpBots[j].
                            if (timeout == 1200)//player in category manually assigned, manually complete remains for player adversary
                            {
                                timeout = 0;
                                while (userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j] > 0)
                                {
                                    userAccountManager.fakeLocalUsers[i].bot.gamesToPlayArray[j]--;
                                    training.simulations.Add(new UserTrainingSimulation.TrainingSession(i, 50 + j));
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // Shuffled so the matches are played in random order rather than grouped by bot; the
            // first one is then loaded into loggedUserA and loggedUserB.
            MyUtils.Shuffle2(training.simulations);

            assignNextSimulation();
        }

        if (exportStatistics)
        {
            exportSuperusersAnalisysData(userAccountManager.fakeLocalUsers);
        }
    }

    /// <summary>
    /// Writes one block per user to a fixed absolute path. The block has a nickname line, then one
    /// semicolon-separated row per analysis entry: the difficulty label, the literal suma, wins,
    /// draw and losses, then nine good/total answer pairs. A closing row gives gamesPlayed and
    /// totalStars, and entries past index 2 get an empty label. users must be non-empty, and only
    /// the first user's table is checked for null. A row might read easy;suma;3;1;2;5;8;…
    /// </summary>
    public static void exportSuperusersAnalisysData(List<UserAccount> users)
    {
        if (users[0].gameSession.overallStatistics.analisysTable == null)
        {
            return;
        }

        if (users[0].gameSession.overallStatistics.analisysTable[0] == null)
        {
            return;
        }
        string content = string.Empty;

        for (int i = 0; i < users.Count; i++)
        {
            content += users[i].nickname + "\n";



            for (int j = 0; j < users[i].gameSession.overallStatistics.analisysTable.Length; j++)
            {
                string difficulty = string.Empty;

                if (j == 0)
                {
                    difficulty = "easy";
                }
                else if (j == 1)
                {
                    difficulty = "medium";
                }
                else if (j == 2)
                {
                    difficulty = "hard";
                }

                content += difficulty + ";suma;";
                content += users[i].gameSession.overallStatistics.analisysTable[j].wins + ";";
                content += users[i].gameSession.overallStatistics.analisysTable[j].draw + ";";
                content += users[i].gameSession.overallStatistics.analisysTable[j].losses + ";";


                for (int k = 0; k < 9; k++)
                {
                    content += users[i].gameSession.overallStatistics.analisysTable[j].goodAnswers[k] + ";" + users[i].gameSession.overallStatistics.analisysTable[j].totalAnswers[k] + ";";
                }

                content += "\n";
            }

            content += " ; ;" + users[i].gameSession.overallStatistics.gamesPlayed + ";" + users[i].gameSession.overallStatistics.totalStars + "\n";
        }


        System.IO.File.WriteAllText(@"C:\superusersStats.txt", content);
    }

    /// <summary>
    /// Removes the first scheduled session and makes its two accounts the logged pair. A userB of
    /// 50 or more selects tmpBots[userB - 50], and any lower value selects a fake user. Throws if
    /// no sessions remain.
    /// </summary>
    public void assignNextSimulation()
    {
        UserAccountManager.loggedUserA = userAccountManager.fakeLocalUsers[training.simulations[0].userA];

        if (training.simulations[0].userB >= 50)
        {
            UserAccountManager.loggedUserB = tmpBots[training.simulations[0].userB - 50];
        }
        else
        {
            UserAccountManager.loggedUserB = userAccountManager.fakeLocalUsers[training.simulations[0].userB];
        }

        training.simulations.RemoveAt(0);
    }

    public void openWebsite(string url)
    {
        Application.OpenURL(url);
    }
}
