/*
 * Drives the main menu scene: panels open through animator triggers, and language, volume, premium
 * flag and avatar choices are kept in PlayerPrefs or on the logged-in account. Each frame Update
 * measures how long the running menu animations still need and stores it in delayTimer, which the
 * click handlers check first, so clicks are ignored and a blocker is shown while panels move.
 * Start or a later Update calls Initialize once PlayerManager is ready, routing to the user's menu
 * or profile creation. The static cameBackFromGame counter lets showGameTypesMenu reopen the right
 * view after a match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start stores this component in the static instance field, which other calls here, such as
/// showGameTypesMenu, go through.
/// </summary>
public class MainMenuController : MonoBehaviour

{
    public Image gametitle;
    public Image gametitle1;
    public Image glow;
    public Image clickblocker;
    public GameObject animated;
    public GameObject root;
    public GameObject networkErrorScreen;
    public GameObject premiumWindow;
    /// <summary>
    /// Set to true by showGameTypesMenu just before it replays the ranking button's click.
    /// </summary>
    public bool cameBackFromRankingGame = false;
    /// <summary>
    /// Static, so it keeps its value across scene loads. showGameTypesMenu decrements it once: a
    /// stored 2 becomes 1 and reopens the ranking view, a stored 3 becomes 2 and reopens the
    /// standard view, and both reset it to 0. While it is nonzero, onPlayClicked ignores the click
    /// lock.
    /// </summary>
    public static int cameBackFromGame = 0;

    //buttons
    public Button playButton;
    public GameObject quickGameButton;
    public GameObject survivalButton;
    public GameObject rankingButton;
    public GameObject standardButton;
    public Text freeOrPremium;

    //groups
    public GameObject panelTitle;
    public GameObject panelProfiles;
    public GameObject main;
    public GameObject play;
    public GameObject mainMenu;
    public GameObject settings;
    public GameObject credits;
    public GameObject statisticsMenu;
    public GameObject statisticsBackBtn;
    public GameObject profiles;
    public Text buttonProfile;
    public GameObject newProfile;
    public GameObject newProfileBackBtn;
    public GameObject newProfileAcceptBtn;
    public Text newProfileNickName;
    public InputField newProfileNickNameInputField;
    public GameObject profileListParent;
    public GameObject profileAlreadyExists;
    public GameObject profileWrongCharacters;

    //introductions
    public GameObject quickgameIntro;
    public GameObject standardgameIntro;
    public GameObject survivalgameIntro;
    public GameObject rankinggameIntro;

    //other
    public static MainMenuController instance;
    /// <summary>
    /// initialized is set in Start after the singleton is stored; initializedMenu is set by
    /// Initialize and stops Update from calling it again.
    /// </summary>
    public bool initialized = false;
    public bool initializedMenu = false;

    /// <summary>
    /// Click lock in seconds. Negative means idle: Update writes -1 when no animation is running
    /// and then subtracts the frame time. Most handlers refuse clicks while it is zero or more, and
    /// set a small positive value so a second tap before the next Update is also refused.
    /// </summary>
    public float delayTimer = 0.0f;
    /// <summary>
    /// Set by showNewProfileView and cleared by Update once the click blocker is turned off.
    /// </summary>
    public bool activateInputField = false;
    private const string PREMIUM_KEY = "premium_enabled";
	/// <summary>
	/// Serves both as the PlayerPrefs key for the language and as the stored text GetLanguage reads
	/// as Polish; TextLanguage.POLISH.ToString() yields the same text.
	/// </summary>
	private const string LANGUAGE_SETTINGS = "POLISH";
    /// <summary>
    /// Fixed PlayerPrefs keys used by SetAvatarName/GetAvatarSprite and
    /// SetAvatarColor/GetAvatarColor.
    /// </summary>
    private const string AVATAR_SPRITE_NAME = "PROTOTYP - AWATAR v2-0  300pix - MALE1 right";
    private const string AVATAR_COLOR = "PROTOTYP - AWATAR v2-0  300pix - RED plain";

    public void onCreditsClicked()
    {
        // Refused while an animation runs or another handler fired this frame; the 0.2 only lasts
        // until Update recomputes the lock from the animators, by which time the triggered
        // animation keeps it positive.
        if (delayTimer >= 0.0f)
            return;
        delayTimer = 0.2f;
        credits.SetActive(true);
    }

    public void onStatisticsClicked()
    {
        if (delayTimer >= 0.0f)
            return;
        delayTimer = 0.2f;

        // Free users see the premium offer instead of the statistics panel.
        if (PlayerManager.instance.isPremium == Premium.Free)
        {
            premiumWindow.SetActive(true);
            return;
        }
        panelTitle.GetComponent<Animator>().SetTrigger("OptionsOn");
        main.GetComponent<Animator>().SetTrigger("OptionsOn");
        statisticsMenu.GetComponent<Animator>().SetTrigger("OptionsOn");
        statisticsBackBtn.GetComponent<BackButtonInvokerAndroid>().setBackButtonInvoker();
        // Statistics are filled in after the slide-in triggers have been fired.
        StatisticsController.instance.setStatistics();
    }

    public void onOptionsClicked()
    {
        if (delayTimer >= 0.0f)
            return;
        delayTimer = 0.2f;
        panelTitle.GetComponent<Animator>().SetTrigger("OptionsOn");
        main.GetComponent<Animator>().SetTrigger("OptionsOn");
        settings.GetComponent<Animator>().SetTrigger("OptionsOn");
        // Settings controls are refreshed from the current user's stored values before the panel
        // is shown.
        SettingsMenuController.instance.loadVolume();
        SettingsMenuController.instance.loadVolumeSpeech();
        SettingsMenuController.instance.updateToggle();
    }

    public void onPlayClicked(bool backFromGame)
    {
        // When returning from a game, showGameTypesMenu calls this during a possible lock, so the
        // lock is skipped while cameBackFromGame is nonzero.
        if (delayTimer >= 0.0f && cameBackFromGame == 0)
            return;

        delayTimer = 0.2f;

        // Returning from a game uses its own trigger so the play panel appears without the normal
        // opening animation path.
        if (backFromGame)
		{
            play.GetComponent<Animator>().SetTrigger("BackFromGame");
            main.GetComponent<Animator>().SetTrigger("BackFromGame");
		}
        else
        {
            play.GetComponent<Animator>().SetTrigger("PlayOn");
            main.GetComponent<Animator>().SetTrigger("PlayOn");
        }
        buttonProfile.gameObject.SetActive(false);
        // The quick game label is always translated; its interactable state is not changed here,
        // so it keeps whatever the scene set.
        quickGameButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["quick game"]
            .getTranslation(LanguageSwitcher.currentLang);

        Color locked = new Color32(100, 100, 100, 255);
        Color unlocked = new Color32(236, 236, 236, 255);

        // Unlock thresholds use wins plus draws: 1 win and 0 draws unlocks standard but ranking
        // stays locked; 3 wins and 2 draws make 5 and unlock ranking too. With a sum of 0 both
        // show the locked label.
        if (UserAccountManager.loggedUserA.gameSession.overallStatistics.wins + UserAccountManager.loggedUserA.gameSession.overallStatistics.draws >= 1)
		{
            standardButton.GetComponent<Button>().interactable = true;
            standardButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["standard game"].getTranslation(LanguageSwitcher.currentLang);

            if ((UserAccountManager.loggedUserA.gameSession.overallStatistics.wins + UserAccountManager.loggedUserA.gameSession.overallStatistics.draws) >= 5)
            {
                rankingButton.GetComponent<Button>().interactable = true;
                rankingButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["ranking game"].getTranslation(LanguageSwitcher.currentLang);
            }
            else
            {
                rankingButton.GetComponent<Button>().interactable = false;
                rankingButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["zablokowane"].getTranslation(LanguageSwitcher.currentLang);
            }
		}
		else
		{
            standardButton.GetComponent<Button>().interactable = false;
            standardButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["zablokowane"].getTranslation(LanguageSwitcher.currentLang);
            rankingButton.GetComponent<Button>().interactable = false;
            rankingButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["zablokowane"].getTranslation(LanguageSwitcher.currentLang);
        }

        // Survival is unlocked from experience level 2 regardless of wins.
        if (UserAccountManager.loggedUserA.gameSession.overallStatistics.xpLevel >= 2)
        {
            survivalButton.GetComponent<Button>().interactable = true;
            survivalButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["survival game"].getTranslation(LanguageSwitcher.currentLang);
        }
        else
        {
            survivalButton.GetComponent<Button>().interactable = false;
            survivalButton.GetComponent<Text>().text = LanguageSwitcher.instance.translationDictionary["zablokowane"].getTranslation(LanguageSwitcher.currentLang);
        }

        // Locked buttons also get their Button component disabled and the grey colour, unlocked
        // ones the light colour, so the text shows the state.
        GameObject[] gameTypeBtns = new GameObject[] { quickGameButton, standardButton, survivalButton, rankingButton };
        for (int i = 0; i < gameTypeBtns.Length; i++)
        {
            if(gameTypeBtns[i].GetComponent<Button>().interactable == false)
			{
                gameTypeBtns[i].GetComponent<Button>().enabled = false;
                gameTypeBtns[i].GetComponent<Text>().color = locked;
			}
			else
			{
                gameTypeBtns[i].GetComponent<Button>().enabled = true;
                gameTypeBtns[i].GetComponent<Text>().color = unlocked;
            }
        }
    }
    /// <summary>
    /// Parameterless overload for UI button events that cannot pass a bool.
    /// </summary>
    public void onPlayClicked()
    {
        onPlayClicked(false);
    }

    public void showGameTypesMenu()
    {
        Debug.Log("showGameTypesMenu");
        // Trace: a stored 2 runs onPlayClicked(true), drops to 1, is reset to 0 and presses the
        // ranking button; a stored 1 drops to 0 and only reopens the play panel.
        if (cameBackFromGame > 0)
        {
            Debug.Log("cameBackFromGame");
            onPlayClicked(true);
            panelTitle.GetComponent<Animator>().SetTrigger("BackFromGame");
            cameBackFromGame--;
            if (cameBackFromGame == 1)
            {
                cameBackFromGame = 0;
                instance.cameBackFromRankingGame = true;
                // Invoking onClick runs the same listeners as a real tap on the ranking button.
                rankingButton.GetComponent<Button>().onClick.Invoke();
                Debug.Log("cameBackFromRankingGame");
            }
            else if (cameBackFromGame == 2)
            {
                cameBackFromGame = 0;
                standardButton.GetComponent<Button>().onClick.Invoke();
                Debug.Log("cameBackFromStandardGame");
            }
            return;
        }
    }

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        GameStatesManager.instance = null;

        LanguageSwitcher.TextLanguage lang = GetLanguage();
        // NOT_SET means no language was ever stored, so this is treated as a first run: the
        // language follows the system language and both volumes start at 1.
        if (lang == LanguageSwitcher.TextLanguage.NOT_SET)
        {
            if (Application.systemLanguage == SystemLanguage.Polish)
            {
                SetLanguage(LanguageSwitcher.TextLanguage.POLISH);
            }
            else
            {
                SetLanguage(LanguageSwitcher.TextLanguage.ENGLISH);
            }

            SetMasterVolume(1);
            SetMasterVolumeSpeech(1);
            GetUserVolume();
        }
        else
        {
            SetLanguage(lang);
        }

        // Both menus stay hidden until Initialize decides between the user's menu and profile
        // creation.
        panelTitle.SetActive(false);

        mainMenu.SetActive(false);

        // The singleton is assigned in Start, so code reading instance before this point sees the
        // previous value or null.
        instance = this;

        initialized = true;

        // If PlayerManager is not ready yet, Update keeps retrying Initialize each frame.
        if (PlayerManager.instance != null && PlayerManager.instance.initialized)
            Initialize();

        if (UserAccountManager.loggedUserA != null)
        {
            // avatarColorIndex must be a valid index into avatarBackgrounds.
            buttonProfile.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
            GetUserVolume();
            GetUserVolumeSpeech();
        }

        // Without a connection the title panel is hidden behind the error screen;
        // checkForNetworkNew reverses both steps.
        if (!PlayerManager.HasConnectionAd())
        {
            networkErrorScreen.SetActive(true);
            panelTitle.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        PlayerManager.optimize(root);

        if (UserAccountManager.loggedUserA != null)
            UserAccountManager.loggedUserA.gameSession.overallStatistics.totalPlayTime += Time.deltaTime;

        Animator[] animators = root.GetComponentsInChildren<Animator>();

        bool anyAnimPlaying = false;

        // The lock is rebuilt from zero each frame, so a value set by a handler lasts one frame
        // unless an animation keeps it positive.
        delayTimer = 0.0f;

        for (int i = 0; i < animators.Length; i++)
        {
            // These two animators are skipped, so their animations never block input.
            if (animators[i].gameObject.name == "Text_Credits") continue; 
            if (animators[i].gameObject.name == "logotypy") continue;

            // Only animators that are active, enabled and initialised are measured.
            if (animators[i].gameObject.activeInHierarchy == true && animators[i].isInitialized == true && animators[i].enabled == true && animators[i].gameObject.activeSelf == true)
            {
                AnimatorStateInfo animatorStateInfo = animators[i].GetCurrentAnimatorStateInfo(0);
                // Only states between start and end count. Example: normalizedTime 0.5, length 2
                // s, speed 1 and multiplier 1 give (1 - 0.5) * 2 / 1 / 1 = 1 s left; the longest
                // remaining time wins.
                if (animatorStateInfo.normalizedTime > 0.0f && animatorStateInfo.normalizedTime < 1.0f)
                {
                    delayTimer = Mathf.Max(delayTimer, ((1.0f - animatorStateInfo.normalizedTime) * animatorStateInfo.length / animatorStateInfo.speed) / animatorStateInfo.speedMultiplier);
                }
            }
        }

        if (delayTimer > 0.0f)
        {
            anyAnimPlaying = true;
        }

        // No running animation makes the lock idle at -1.
        if (!anyAnimPlaying)
        {
            delayTimer = -1.0f;
        }

        // The blocker image catches raycasts only while the lock is positive.
        if (delayTimer > 0.0f)
        {
            clickblocker.gameObject.SetActive(true);
            clickblocker.raycastTarget = true;
        }
        else
        {
            clickblocker.gameObject.SetActive(false);
            clickblocker.raycastTarget = false;
            if (activateInputField)
            {
                activateInputField = false;
            }
        }

        // Retried each frame until Initialize has run once.
        if (!initializedMenu && PlayerManager.instance != null && PlayerManager.instance.initialized)
        {
            Initialize();
        }
        // Subtracted after the checks, so an idle frame leaves roughly -1 minus the frame time.
        delayTimer -= Time.deltaTime;
    }

    /// <summary>
    /// A short manual lock; the next Update recomputes delayTimer from the animators and may clear
    /// it at once.
    /// </summary>
    public void setClickLock()
    {
        delayTimer = 0.1f;
        clickblocker.gameObject.SetActive(true);
    }

    /// <summary>
    /// gameType is cast straight to GameType, so callers must pass one of its values.
    /// </summary>
    public void setGameType(int gameType)
    {
        if (PlayerManager.HasConnection())
        {
            PlayerManager.instance.gameType = (GameType)gameType;
            bool showIntroduction = false;

            switch (PlayerManager.instance.gameType)
            {

                case GameType.QUICK_GAME:
                    // The first selection of each mode shows its introduction once and records
                    // that on the account.
                    if (!UserAccountManager.loggedUserA.quickgameIntroShown)
                    {
                        fadeGameTitle(true);
                        quickgameIntro.SetActive(true);
                        UserAccountManager.loggedUserA.quickgameIntroShown = true;
                        showIntroduction = true;
                    }
                    break;

                case GameType.STANDARD_GAME:
                    if (!UserAccountManager.loggedUserA.standardgameIntroShown)
                    {
                        fadeGameTitle(true);
                        standardgameIntro.SetActive(true);
                        UserAccountManager.loggedUserA.standardgameIntroShown = true;
                        showIntroduction = true;
                    }
                    break;
                case GameType.SURVIVAL_MODE:
                    if (!UserAccountManager.loggedUserA.survivalgameIntroShown)
                    {
                        fadeGameTitle(true);
                        survivalgameIntro.SetActive(true);
                        UserAccountManager.loggedUserA.survivalgameIntroShown = true;
                        showIntroduction = true;
                    }
                    break;
                case GameType.RANKING_GAME:
                    if (!UserAccountManager.loggedUserA.rankinggameIntroShown)
                    {
                        fadeGameTitle(true);
                        rankinggameIntro.SetActive(true);
                        UserAccountManager.loggedUserA.rankinggameIntroShown = true;
                        showIntroduction = true;
                    }
                    break;
            }

            // The profile is saved so the shown flag persists; in this case no match is started
            // here.
            if (showIntroduction)
            {
                PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();

            }
            else
            {
                // Only quick and survival games start matchmaking directly; standard and ranking
                // selections do nothing further in this method.
                if (PlayerManager.instance.gameType == GameType.QUICK_GAME || PlayerManager.instance.gameType == GameType.SURVIVAL_MODE)
                {
                    PlayerManager.instance.assignOpponentAndPlay();
                }

            }
        }
        else
        {
            networkErrorScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Hides or shows the whole parent object of the title image, not just the image.
    /// </summary>
    public void fadeGameTitle(bool fade)
    {

        gametitle.gameObject.transform.parent.gameObject.SetActive(!fade);
    }

    public void checkForNetwork()
    {
        if (PlayerManager.HasConnection())
        {
            networkErrorScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Counterpart of the connection check in Start: it uses the same check and also shows the
    /// title panel again.
    /// </summary>
    public void checkForNetworkNew()
    {
        if (PlayerManager.HasConnectionAd())
        {
            networkErrorScreen.SetActive(false);
            panelTitle.SetActive(true);
        }
    }

    /// <summary>
    /// Either branch without a logged user leads to profile creation; a logged user gets their
    /// settings applied and both menus shown.
    /// </summary>
    public void Initialize()
    {
        if (PlayerManager.instance.userAccountManager.realLocalUsers.Count == 0)
        {
            showNewProfileView();
        }
        else
        {
            if (UserAccountManager.loggedUserA == null)
            {
                showNewProfileView();
            }
            else
            {
                SetCurrentUserName(UserAccountManager.loggedUserA.nickname);
                buttonProfile.text = UserAccountManager.loggedUserA.nickname;
                panelTitle.SetActive(true);
                mainMenu.SetActive(true);
            }
        }
        // Set on every path, which ends Update's retries.
        initializedMenu = true;
    }

    public void showNewProfileView()
    {
        // The animation lock only applies when profiles already exist and the menu is set up. With
        // none, or from Initialize, the creation view always opens, so a start cannot get stuck.
        if (PlayerManager.instance != null && PlayerManager.instance.userAccountManager.realLocalUsers != null && PlayerManager.instance.userAccountManager.realLocalUsers.Count > 0 && delayTimer >= 0.0f && initializedMenu)
        {
            return;
        }

        // Only reached when the lock does not apply; the 0.2 covers taps until the next Update.
        delayTimer = 0.2f;
        newProfile.GetComponent<Animator>().SetTrigger("OptionsOn");

        panelTitle.SetActive(false);
        mainMenu.SetActive(false);
        newProfile.SetActive(true);
        // The input starts empty, so an untouched field leads to a default name in onUserCreate.
        newProfileNickNameInputField.text = string.Empty;
        activateInputField = true;
        // Only the accept button is shown, so the creation view cannot be backed out of.
        newProfileBackBtn.SetActive(false);
        newProfileAcceptBtn.SetActive(true);
    }

    public void onUserCreate()
    {
        // Refused only while the lock is strictly positive, unlike the other handlers, which also
        // refuse at exactly zero.
        if (delayTimer > 0.0f)
            return;
        delayTimer = 0.45f;

        string name = newProfileNickName.text;
        // Exact, case-sensitive comparison against the typed text, run before any default name is
        // filled in.
        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++)
        {
            if (name.Equals(PlayerManager.instance.userAccountManager.realLocalUsers[i].nickname))
            {
                // A duplicate shows the error panel, hides both buttons and clears every copy of
                // the typed text.
                profileAlreadyExists.SetActive(true);
                newProfileBackBtn.SetActive(false);
                newProfileAcceptBtn.SetActive(false);
                newProfileNickNameInputField.textComponent.text = string.Empty;
                newProfileNickNameInputField.text = string.Empty;
                newProfileNickName.text = string.Empty;
                return;
            }
        }

        // Empty input gets the translated "Player" plus the next number: with 2 existing profiles
        // the suffix is 3.
        if (name.Length < 1)
        {
            newProfileNickName.text = LanguageSwitcher.instance.translationDictionary["Player"]
                .getTranslation(LanguageSwitcher.currentLang) + (1 + PlayerManager.instance.userAccountManager.realLocalUsers.Count);

            name = LanguageSwitcher.instance.translationDictionary["Player"]
                .getTranslation(LanguageSwitcher.currentLang) + (1 + PlayerManager.instance.userAccountManager.realLocalUsers.Count);
        }

        // Allowed characters are ASCII digits, ASCII letters, underscore and hyphen; the default
        // name goes through this check as well.
        char[] characters = name.ToCharArray();
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i] < '0' || characters[i] > '9')
            {
                if (characters[i] < 'a' || characters[i] > 'z')
                {
                    if (characters[i] < 'A' || characters[i] > 'Z')
                    {
                        if (characters[i] != '_' && characters[i] != '-')
                        {
                            profileWrongCharacters.SetActive(true);
                            newProfileBackBtn.SetActive(false);
                            newProfileAcceptBtn.SetActive(false);
                            newProfileNickNameInputField.textComponent.text = string.Empty;
                            newProfileNickNameInputField.text = string.Empty;
                            newProfileNickName.text = string.Empty;
                            return;
                        }
                    }
                }
            }
        }

        //create profile
        UserAccount newUser = new UserAccount(name, 
            PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, AvatarManager.instance.gender, AvatarManager.instance.avatarChosen, AvatarManager.instance.colorChosen);

        // Every other profile is logged out so the new user is the only one marked logged.
        for (int i = 0; i < PlayerManager.instance.userAccountManager.realLocalUsers.Count; i++)
        {
            if (PlayerManager.instance.userAccountManager.realLocalUsers[i].logged == true)
            {
                PlayerManager.instance.userAccountManager.realLocalUsers[i].logged = false;
            }
        }

        PlayerManager.instance.userAccountManager.realLocalUsers.Add(newUser);
        UserAccountManager.loggedUserA = newUser;
        UserAccountManager.loggedUserA.logged = true;
        buttonProfile.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
        // Saved after the new user is added and logged in, so the stored list includes it.
        PlayerManager.instance.userAccountManager.SaveRealLocalUserProfiles();

        // Applies the new user's language, volumes and card back before the menus animate in.
        SetCurrentUserName(name);
        profileAlreadyExists.SetActive(false);
        profileWrongCharacters.SetActive(false);
        mainMenu.SetActive(true);
        panelTitle.SetActive(true);
        newProfile.GetComponent<Animator>().SetTrigger("OptionsOff");
        // When profile creation was reached from the profiles panel, that panel is closed too and
        // the flag reset.
        if (ProfilesUIController.instance.closeProfilesUI)
        {
            ProfilesUIController.instance.closeProfilesUI = false;
            profiles.GetComponent<Animator>().SetTrigger("OptionsOff");
        }
        panelTitle.GetComponent<Animator>().SetTrigger("Start");
        main.GetComponent<Animator>().SetTrigger("Start");
    }

    /// <summary>
    /// Reads everything from the logged-in user, which must not be null, and reapplies their
    /// language, settings controls and card back.
    /// </summary>
    public void SetCurrentUserName(string text)
    {
        buttonProfile.text = UserAccountManager.loggedUserA.nickname;
        SetLanguage(GetUserLanguage());
        SettingsMenuController.instance.updateToggle();
        SettingsMenuController.instance.loadVolume();
        SettingsMenuController.instance.loadVolumeSpeech();
        // cardBannerIndex must be a valid index into both cardBacks and cardBacksView.
        AvatarManager.instance.cardBack.mainTexture = AvatarManager.instance.cardBacks[UserAccountManager.loggedUserA.cardBannerIndex];
        AvatarManager.instance.cardBackView.sprite = AvatarManager.instance.cardBacksView[UserAccountManager.loggedUserA.cardBannerIndex];

    }

    public static void SetPremium(int premium)
    {
        // Stored in PlayerPrefs and saved at once.
        PlayerPrefs.SetInt(PREMIUM_KEY, premium);
        PlayerPrefs.Save();
    }

    public static int GetPremium()
    {
        // Returns 0 when the key was never set.
        return PlayerPrefs.GetInt(PREMIUM_KEY, 0);
    }

    public static void SetMasterVolume(float volume)
    {

            // Without a logged user the value is not stored on an account, but the mixer still
            // gets it.
            if (UserAccountManager.loggedUserA != null)
            {
                UserAccountManager.loggedUserA.volume = volume;
            }

            // The global listener stays at full volume; loudness is set through the exposed mixer
            // parameter instead.
            AudioListener.volume = 1;
            if (!SettingsMenuController.instance.sfxMixer.SetFloat("sfxVolume", volume))
            {
            }


    }

    public static void SetMasterVolumeSpeech(float volume)
    {
        if (UserAccountManager.loggedUserA != null)
        {
            UserAccountManager.loggedUserA.volumeSpeech = volume;
        }

        // Speech loudness goes through its own exposed mixer parameter.
        if (!SettingsMenuController.instance.speechMixer.SetFloat("speechVolume", volume))
        {

        }
    }

    public static float GetUserVolume()
    {
        // Returns 1 when nobody is logged in; otherwise it also resets the listener volume to 1 as
        // a side effect.
        if (UserAccountManager.loggedUserA == null)
            return 1f;

        AudioListener.volume = 1;
        return UserAccountManager.loggedUserA.volume;
    }

    public static float GetUserVolumeSpeech()
    {
        // Same pattern as GetUserVolume, for the speech volume.
        if (UserAccountManager.loggedUserA == null)
            return 1f;

        AudioListener.volume = 1;
        return UserAccountManager.loggedUserA.volumeSpeech;
    }

    /// <summary>
    /// Writes the language to the logged user, to PlayerPrefs and to LanguageSwitcher, then
    /// switches the displayed texts.
    /// </summary>
    public static void SetLanguage(LanguageSwitcher.TextLanguage lang)
    {
        if (UserAccountManager.loggedUserA != null)
        {
            UserAccountManager.loggedUserA.currentLanguage = lang;
        }

        PlayerPrefs.SetString(LANGUAGE_SETTINGS, lang.ToString());
        PlayerPrefs.Save();
        LanguageSwitcher.currentLang = lang;
        LanguageSwitcher.instance.switchLanguage(LanguageSwitcher.currentLang);
    }

    public static LanguageSwitcher.TextLanguage GetLanguage()
    {
        // An empty stored value is what Start treats as a first run.
        if (PlayerPrefs.GetString(LANGUAGE_SETTINGS).Length == 0)
        {
           return LanguageSwitcher.TextLanguage.NOT_SET;
        }

        if (UserAccountManager.loggedUserA != null)
        {
            if (UserAccountManager.loggedUserA.currentLanguage != LanguageSwitcher.TextLanguage.NOT_SET)
            {
                return UserAccountManager.loggedUserA.currentLanguage;
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Polish)
                {
                    return LanguageSwitcher.TextLanguage.POLISH;
                }
                else
                {
                    return LanguageSwitcher.TextLanguage.ENGLISH;
                }
            }
        }
        else
        {
            // The stored text is upper-cased and compared with the key itself: "polish" or
            // "POLISH" gives POLISH, any other text ENGLISH.
            if (PlayerPrefs.GetString(LANGUAGE_SETTINGS).ToUpper().Equals(LANGUAGE_SETTINGS))
            {
                return LanguageSwitcher.TextLanguage.POLISH;
            }
            else
            {
                return LanguageSwitcher.TextLanguage.ENGLISH;
            }
        }
    }

    /// <summary>
    /// Unlike GetLanguage this ignores PlayerPrefs: the user's setting, else the system language,
    /// and ENGLISH when nobody is logged in.
    /// </summary>
    public static LanguageSwitcher.TextLanguage GetUserLanguage()
    {
        if (UserAccountManager.loggedUserA != null)
        {
            if (UserAccountManager.loggedUserA.currentLanguage != LanguageSwitcher.TextLanguage.NOT_SET)
            {
                return UserAccountManager.loggedUserA.currentLanguage;
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Polish)
                {
                    return LanguageSwitcher.TextLanguage.POLISH;
                }
                else
                {
                    return LanguageSwitcher.TextLanguage.ENGLISH;
                }
            }
        }
        else
        {
            return LanguageSwitcher.TextLanguage.ENGLISH;
        }
    }
    public void SetAvatarName(string text)
    {
        // Stored under a fixed key and saved at once.
        PlayerPrefs.SetString(AVATAR_SPRITE_NAME, text);
        PlayerPrefs.Save();
    }

    public string GetAvatarSprite()
    {
        // Returns an empty string when nothing was stored.
        return PlayerPrefs.GetString(AVATAR_SPRITE_NAME);
    }

    public void SetAvatarColor(string text)
    {
        // Same storage pattern as SetAvatarName, under the colour key.
        PlayerPrefs.SetString(AVATAR_COLOR, text);
        PlayerPrefs.Save();
    }

    public string GetAvatarColor()
    {
        // Returns an empty string when no colour was stored.
        return PlayerPrefs.GetString(AVATAR_COLOR);
    }

}
