// The loading scene (build index 0) and the menu scene (build index 1), built in code as Unity's
// scene files would hold them: the objects, the inspector's values and the buttons' wiring.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes Host registers as build indexes 0 and 1. It also holds LoadTranslations, which
/// GameScene uses too.
/// </summary>
public static class MenuScene
{
	/// <summary>The start arguments' settings of PlayerManager's inspector flags.</summary>
	public static bool Offline, Cheat, Training;

	/// <summary>
	/// Start calls LoadLvl, and the Loading child starts hidden. The Cube both rotates and serves
	/// as the template handed to Clone100Cubes.
	/// </summary>
	public static void BuildLoading()
	{
		LoadNextScene loader = Kit.Add<LoadNextScene>("LoadingScreen");
		loader.loadingScreen = Kit.Obj("Loading", loader.gameObject, false);
		Kit.Label("Title", loader.gameObject, "Quiz cards");
		Kit.Btn("Start", loader.gameObject, loader.LoadLvl);
		GameObject cube = Kit.Obj("Cube", loader.gameObject);
		cube.AddComponent<CubeRotation>();
		Kit.Add<Clone100Cubes>("Cubes", loader.gameObject).cube = cube;
	}

	/// <summary>
	/// Reads translations.txt beside the executable, skipping empty lines and lines starting with
	/// #. Each line is 'english|polish', optionally prefixed by 'label &lt;key&gt; '. Unlabelled
	/// lines go to the switcher's general list; labelled ones bind the Text stored under that key,
	/// and a key not in labels is dropped. File.ReadAllLines throws if the file is missing.
	/// </summary>
	public static void LoadTranslations(LanguageSwitcher switcher, Dictionary<string, Text> labels)
	{
		foreach (string line in File.ReadAllLines(Kit.DataFile("translations.txt")).Where(l => l.Length > 0 && !l.StartsWith("#")))
		{
			string text = line;
			string label = null;
			if (line.StartsWith("label "))
			{
				label = line.Split(' ')[1];
				// 7 is the length of 'label ' plus the space after the key. 'label PlayLabel
				// Play|Graj' gives the key PlayLabel and the text from index 16, which is
				// 'Play|Graj'.
				text = line.Substring(7 + label.Length);
			}
			// Only the first two parts are used. A line without '|' has no parts[1] and throws
			// IndexOutOfRangeException.
			string[] parts = text.Split('|');
			LanguageSwitcher.TextTranslations t = new LanguageSwitcher.TextTranslations { english = parts[0], polish = parts[1] };
			if (label == null) switcher.translations.Add(t);
			else if (labels.ContainsKey(label)) switcher.translateableTextObjectsArray.Add(new LanguageSwitcher.TranslateableText { textobject = labels[label], translations = t });
		}
	}

	static Color[] Colors(int count)
	{
		// Creates count colours with green fixed at 0.5, red rising from 0 in steps of 1/count and
		// blue falling from 1. For a count of 7 the first is (0, 0.5, 1) and the last (6/7, 0.5,
		// 1/7), so red never reaches 1.
		return Enumerable.Range(0, count).Select(i => new Color(i / (float)count, 0.5f, 1f - i / (float)count)).ToArray();
	}

	/// <summary>
	/// Builds the menu scene, and the order matters. Every Text with a translation key must be in
	/// labels before LoadTranslations runs, and Kit.Fill runs last so it only fills the fields
	/// nothing above has set.
	/// </summary>
	public static void BuildMenu()
	{
		LanguageSwitcher switcher = Kit.Add<LanguageSwitcher>("LanguageSwitcher");

		PlayerManager player = Kit.Add<PlayerManager>("PlayerManager");
		// The --offline start argument clears both network flags; without it, both are true.
		player.overrideNetwork = player.overrideNetworkTrueOrFalse = !Offline;
		// --cheat and --training each switch a group of PlayerManager flags together.
		player.cheatMode = player.cheatModeCardAnswer = Cheat;
		player.doTraining = player.debugTraining = player.exportStatistics = player.disableAnimatorsAndRenderers = Training;
		player.androidPackage = Kit.Label("androidPackage", player.gameObject, "com.example.quizcards");
		player.androidPackage.gameObject.SetActive(false);

		AvatarManager avatars = Kit.Add<AvatarManager>("AvatarManager");
		avatars.createdOnMenuScene = true;
		// Each list here has as many entries as its parallel lists: 6 avatars per gender with 6
		// names per language, 7 avatar colours with 7 colour names, and 7 game backgrounds and 7
		// card backs, each with 7 names.
		avatars.avatarBackgrounds = Colors(7);
		avatars.avatarsMale = Kit.Sprites("male", 6);
		avatars.avatarsFemale = Kit.Sprites("female", 6);
		avatars.avatarNamesEN = new[] { "Scout", "Pilot", "Sailor", "Chef", "Knight", "Wizard" };
		avatars.avatarNamesPL = new[] { "Harcerz", "Pilot", "Marynarz", "Kucharz", "Rycerz", "Czarodziej" };
		avatars.avatarColorNamesEN = new[] { "Grey", "Red", "Orange", "Yellow", "Green", "Blue", "Purple" };
		avatars.avatarColorNamesPL = new[] { "Szary", "Czerwony", "Pomarańczowy", "Żółty", "Zielony", "Niebieski", "Fioletowy" };
		avatars.gendersEN = new[] { "Male", "Female" };
		avatars.gendersPL = new[] { "Mężczyzna", "Kobieta" };
		avatars.gameBackgrounds = Colors(7);
		avatars.backgroundNamesEN = new[] { "Night", "Forest", "Sea", "Desert", "Sky", "Stone", "Gold" };
		avatars.backgroundNamesPL = new[] { "Noc", "Las", "Morze", "Pustynia", "Niebo", "Kamień", "Złoto" };
		avatars.cardBack = new Material();
		avatars.cardBacks = Enumerable.Range(0, 7).Select(i => new Texture("cardBack" + i)).ToArray();
		avatars.cardBacksView = Kit.Sprites("cardBackView", 7);
		avatars.cardBackNamesEN = new[] { "Classic", "Stripes", "Dots", "Waves", "Stars", "Royal", "Neon" };
		avatars.cardBackNamesPL = new[] { "Klasyczny", "Paski", "Kropki", "Fale", "Gwiazdy", "Królewski", "Neon" };

		GameObject canvas = Kit.Obj("Canvas");
		SettingsMenuController settings = Kit.Add<SettingsMenuController>("Settings", canvas);
		settings.gameObject.AddComponent<Animator>();
		MainMenuController menu = Kit.Add<MainMenuController>("Menu", canvas);
		LevelLoader levelLoader = Kit.Add<LevelLoader>("LevelLoader", canvas);
		Purchaser purchaser = Kit.Add<Purchaser>("Purchaser", canvas);
		purchaser.playerManager = player;
		Kit.Add<FpsCount>("FPS", canvas).fpsShow = Kit.Label("FpsText", canvas);
		// menu.root is the canvas itself, and every panel below is a child of it.
		menu.root = canvas;

		// Holds Text labels by translation key. It is filled as the menu is built and read by
		// LoadTranslations at the end, so each key must match the one after 'label' in
		// translations.txt.
		Dictionary<string, Text> labels = new Dictionary<string, Text>();

		// the title, the main menu and the play menu
		menu.panelTitle = Kit.Obj("PanelTitle", canvas);
		// Slide sets triggers on this Animator, so the title panel must have one.
		menu.panelTitle.AddComponent<Animator>();
		menu.panelTitle.AddComponent<MenuIntroAnimation>();
		GameObject titles = Kit.Obj("Titles", menu.panelTitle);
		menu.gametitle = Kit.Add<Image>("GameTitle", titles);
		menu.gametitle1 = Kit.Add<Image>("GameTitle1", titles);
		menu.glow = Kit.Add<Image>("Glow", titles);
		// Main and PlayMenu carry Animators because Host hides everything under Main while any
		// sliding panel is slid in, and PlayMenu is one of those panels.
		menu.mainMenu = Kit.Obj("MainMenu", canvas);
		menu.main = Kit.Obj("Main", menu.mainMenu);
		menu.main.AddComponent<Animator>();
		menu.play = Kit.Obj("PlayMenu", menu.mainMenu);
		menu.play.AddComponent<Animator>();
		// Play's listeners run in order: first onPlayClicked, then the play menu's back-button
		// invoker, which is added further down.
		menu.playButton = Kit.Btn("Play", menu.main, menu.onPlayClicked);
		labels["PlayLabel"] = Kit.Label("PlayLabel", menu.playButton.gameObject);
		// The profile button's label is the menu's buttonProfile. Its click listeners are added
		// once the profiles panel exists.
		Button profileButton = Kit.Btn("ProfileButton", menu.main);
		menu.buttonProfile = Kit.Label("buttonProfile", profileButton.gameObject);
		labels["StatisticsLabel"] = Kit.Label("StatisticsLabel", Kit.Btn("Statistics", menu.main, menu.onStatisticsClicked).gameObject);
		labels["CreditsLabel"] = Kit.Label("CreditsLabel", Kit.Btn("Credits", menu.main, menu.onCreditsClicked).gameObject);
		// Opens the game's website through PlayerManager.
		Kit.Btn("Website", menu.main, () => player.openWebsite("https://example.com/quizcards"));
		// Quit calls Quit on an Exit component created on the canvas for this button.
		Kit.Btn("Quit", menu.main, Kit.Add<Exit>("Exit", canvas).Quit);
		// Game types 0 to 3 are quick, standard, survival and ranking. The standard and ranking
		// buttons get a second listener in BuildModeScreens that opens their screen.
		menu.quickGameButton = Kit.Btn("QuickGame", menu.play, () => menu.setGameType(0)).gameObject;
		menu.standardButton = Kit.Btn("StandardGame", menu.play, () => menu.setGameType(1)).gameObject;
		menu.survivalButton = Kit.Btn("SurvivalGame", menu.play, () => menu.setGameType(2)).gameObject;
		menu.rankingButton = Kit.Btn("RankingGame", menu.play, () => menu.setGameType(3)).gameObject;
		foreach (GameObject b in new[] { menu.quickGameButton, menu.standardButton, menu.survivalButton, menu.rankingButton }) b.AddComponent<Text>();
		// Going back from the play menu sets OptionsOff on both the play menu and the main menu,
		// so Host counts neither as slid in, and the profile label is shown again.
		BackButtonInvokerAndroid playBackInvoker = Kit.Btn("PlayBack", menu.play, () => { menu.play.GetComponent<Animator>().SetTrigger("OptionsOff"); menu.main.GetComponent<Animator>().SetTrigger("OptionsOff"); menu.buttonProfile.gameObject.SetActive(true); }).gameObject.AddComponent<BackButtonInvokerAndroid>();
		menu.playButton.onClick.AddPersistentListener(playBackInvoker.setBackButtonInvoker);

		// the intros of the modes: their OK closes them and brings the title back
		menu.quickgameIntro = Intro("QuickGameIntro", canvas, menu);
		menu.standardgameIntro = Intro("StandardGameIntro", canvas, menu);
		menu.survivalgameIntro = Intro("SurvivalGameIntro", canvas, menu);
		menu.rankinggameIntro = Intro("RankingGameIntro", canvas, menu);

		// settings
		ToggleGroup languages = settings.gameObject.AddComponent<ToggleGroup>();
		settings.polishToggle = Kit.Tog("Polish", settings.gameObject, languages);
		settings.englishToggle = Kit.Tog("English", settings.gameObject, languages);
		// Each toggle first restyles its text and then tells the settings controller the language
		// changed. style is declared inside the loop, so each lambda restyles its own toggle.
		foreach (Toggle t in new[] { settings.polishToggle, settings.englishToggle })
		{
			ToggleTextChange style = t.gameObject.AddComponent<ToggleTextChange>();
			style.colorOn = Color.white;
			style.colorOff = new Color(0.5f, 0.5f, 0.5f, 1f);
			style.fontOn = new Font { name = "Bold" };
			style.fontOff = new Font { name = "Regular" };
			t.onValueChanged.AddPersistentListener(on => style.ChangeText());
			t.onValueChanged.AddPersistentListener(on => settings.onLanguageChanged());
		}
		settings.sfxMixer = new AudioMixer();
		settings.speechMixer = new AudioMixer();
		settings.volumeSlider = Kit.Add<Slider>("EffectsVolume", settings.gameObject);
		settings.volumeSliderSpeech = Kit.Add<Slider>("SpeechVolume", settings.gameObject);
		// Both volume sliders span -30 to 0; no starting value is set here.
		foreach (Slider s in new[] { settings.volumeSlider, settings.volumeSliderSpeech }) { s.minValue = -30f; s.maxValue = 0f; }
		// The value passed is dropped, because the handlers take no argument.
		settings.volumeSlider.onValueChanged.AddPersistentListener(v => settings.onVolumeChanged());
		settings.volumeSliderSpeech.onValueChanged.AddPersistentListener(v => settings.onVolumeChangedSpeech());
		// ShowFPS has no group, so Host's click flips it, and every change calls
		// enableOrDisableFPS regardless of the new value.
		Kit.Tog("ShowFPS", settings.gameObject, null, on => player.enableOrDisableFPS());
		labels["LanguageLabel"] = Kit.Label("LanguageLabel", settings.gameObject);
		labels["EffectsLabel"] = Kit.Label("EffectsLabel", settings.gameObject);
		labels["SpeechLabel"] = Kit.Label("SpeechLabel", settings.gameObject);
		// Back slides the settings panel out together with the main menu and the title.
		Button settingsBack = Kit.Btn("SettingsBack", settings.gameObject, () => Slide(menu, settings.gameObject, false));
		BackButtonInvokerAndroid settingsBackInvoker = settingsBack.gameObject.AddComponent<BackButtonInvokerAndroid>();
		// Options opens the settings and then calls setBackButtonInvoker on the settings back
		// button's invoker, which must already exist at this point.
		labels["OptionsLabel"] = Kit.Label("OptionsLabel", Kit.Btn("Options", menu.main, menu.onOptionsClicked, settingsBackInvoker.setBackButtonInvoker).gameObject);
		menu.settings = settings.gameObject;

		// statistics
		StatisticsController statistics = Kit.Add<StatisticsController>("StatisticsMenu", canvas);
		statistics.gameObject.AddComponent<Animator>();
		menu.statisticsMenu = statistics.gameObject;
		// Builds four ranking tables, each with ten rows named 'GameObject (0)' to 'GameObject
		// (9)' that hold rank, name and score labels. Each parent is stored by reflection in the
		// StatisticsController field '<tab>RankingParent', so each such public field must exist.
		foreach (string tab in new[] { "survival", "rankingGame", "exp", "highscore" })
		{
			GameObject parent = Kit.Obj(tab + "RankingParent", statistics.gameObject);
			for (int i = 0; i < 10; i++)
			{
				GameObject row = Kit.Obj("GameObject (" + i + ")", parent);
				foreach (string column in new[] { "Text_Rank (1)", "Text_Name (1)", "Text_Score (1)" }) Kit.Label(column, row);
			}
			typeof(StatisticsController).GetField(tab + "RankingParent").SetValue(statistics, parent);
		}
		Kit.Btn("SurvivalRanking", statistics.gameObject, statistics.setSurvivalRanking);
		Kit.Btn("HighscoreRanking", statistics.gameObject, statistics.setHighscoreRanking);
		Kit.Btn("ExpRanking", statistics.gameObject, statistics.setExpPointsRanking);
		Kit.Btn("RankingGameRanking", statistics.gameObject, statistics.setRankingGameRanking);
		Button statisticsBack = Kit.Btn("StatisticsBack", statistics.gameObject, () => Slide(menu, statistics.gameObject, false));
		statisticsBack.gameObject.AddComponent<BackButtonInvokerAndroid>();
		menu.statisticsBackBtn = statisticsBack.gameObject;

		// profiles
		ProfilesUIController profiles = Kit.Add<ProfilesUIController>("Panel_Profiles", canvas);
		profiles.mainMenuController = menu;
		// One Profiles object fills both the profiles and panelProfiles fields on both
		// controllers. Its Animator makes it one of Host's sliding panels.
		profiles.profiles = menu.profiles = Kit.Obj("Profiles", profiles.gameObject);
		profiles.profiles.AddComponent<Animator>();
		labels["ProfilesLabel"] = Kit.Label("ProfilesLabel", profiles.profiles);
		profiles.panelProfiles = menu.panelProfiles = profiles.profiles;
		profiles.profileListParent = menu.profileListParent = Kit.Obj("ProfileList", profiles.profiles);
		profiles.profileListParent.AddComponent<ToggleGroup>();
		// The profile toggle template is inactive and parentless, then marked as a prefab. Its
		// only Text is Nick, which Host reads on clones, so a profile can be clicked by its
		// nickname.
		Toggle prefab = Kit.Add<Toggle>("ProfileButtonPrefab", null, false);
		prefab.gameObject.AddComponent<ProfileButtonController>();
		Kit.Label("Nick", prefab.gameObject);
		profiles.profileButtonPrefab = prefab.gameObject;
		Engine.MakePrefab(prefab.gameObject);
		Button newProfileButton = Kit.Btn("NewProfileButton", profiles.profiles, profiles.onNewProfileButtonClick);
		// Delete and DeleteYes call the same handler.
		Kit.Btn("Delete", profiles.profiles, profiles.onProfileDeleteClick);
		// The confirmation pop-up starts hidden.
		profiles.areYouSurePupUp = Kit.Obj("AreYouSure", profiles.profiles, false);
		Kit.Btn("DeleteYes", profiles.areYouSurePupUp, profiles.onProfileDeleteClick);
		Kit.Btn("DeleteNo", profiles.areYouSurePupUp, profiles.onProfileDeleteClickCancel);
		profiles.profilesLoginBtn = Kit.Btn("Login", profiles.profiles, profiles.onProfileLoginClick).gameObject;
		Button profilesBack = Kit.Btn("ProfilesBack", profiles.profiles, profiles.onBackClicked);
		BackButtonInvokerAndroid profilesBackInvoker = profilesBack.gameObject.AddComponent<BackButtonInvokerAndroid>();
		profiles.profilesBackBtn = profilesBack.gameObject;
		profiles.tooManyProfiles = Kit.Obj("TooManyProfiles", profiles.profiles, false);
		// OK closes the too-many notice and shows Login and Back again.
		Kit.Btn("TooManyOK", profiles.tooManyProfiles, () => { profiles.tooManyProfiles.SetActive(false); profiles.profilesLoginBtn.SetActive(true); profiles.profilesBackBtn.SetActive(true); });
		// Wired here because the profiles controller now exists: the click opens the profiles menu
		// first, then sets its back button's invoker.
		profileButton.onClick.AddPersistentListener(profiles.openProfilesMenu);
		profileButton.onClick.AddPersistentListener(profilesBackInvoker.setBackButtonInvoker);

		// the new profile
		menu.newProfile = profiles.panelNewProfile = Kit.Obj("NewProfile", canvas);
		menu.newProfile.AddComponent<Animator>();
		labels["NewProfileLabel"] = Kit.Label("NewProfileLabel", menu.newProfile);
		menu.newProfileNickNameInputField = Kit.Add<InputField>("NickName", menu.newProfile);
		// The same Text is both the input field's text component and the menu's
		// newProfileNickName.
		menu.newProfileNickNameInputField.textComponent = menu.newProfileNickName = Kit.Label("NickNameText", menu.newProfileNickNameInputField.gameObject);
		menu.newProfileAcceptBtn = Kit.Btn("NewProfileAccept", menu.newProfile, menu.onUserCreate).gameObject;
		menu.newProfileBackBtn = profiles.newProfileBackBtn = Kit.Btn("NewProfileBack", menu.newProfile, profiles.onNewProfileBackClicked).gameObject;
		// Clicking NewProfileButton also calls setBackButtonInvoker on an invoker added to
		// NewProfileBack here.
		newProfileButton.onClick.AddPersistentListener(menu.newProfileBackBtn.AddComponent<BackButtonInvokerAndroid>().setBackButtonInvoker);
		// Both notices sit hidden under NewProfile.
		menu.profileAlreadyExists = Notice("ProfileAlreadyExists", menu, profiles);
		menu.profileWrongCharacters = Notice("ProfileWrongCharacters", menu, profiles);

		// pop-ups
		menu.networkErrorScreen = Kit.Obj("NetworkError", canvas, false);
		Kit.Label("NetworkErrorText", menu.networkErrorScreen, "No connection");
		Kit.Btn("Retry", menu.networkErrorScreen, menu.checkForNetworkNew);
		menu.premiumWindow = Kit.Obj("PremiumWindow", canvas, false);
		Kit.Btn("BuyFull", menu.premiumWindow, purchaser.BuyNonConsumable);
		Kit.Btn("Subscribe", menu.premiumWindow, purchaser.BuySubscription);
		Kit.Btn("PremiumClose", menu.premiumWindow, () => menu.premiumWindow.SetActive(false)).gameObject.AddComponent<BackButtonInvokerAndroid>().pushOnEnable = true;
		// BuyPremium on the main menu starts purchasing and then opens the premium window;
		// PlayerManager keeps a reference to the button.
		player.buyPremium = Kit.Btn("BuyPremium", menu.main, purchaser.InitializePurchasing, () => menu.premiumWindow.SetActive(true));
		menu.credits = Kit.Obj("CreditsScreen", canvas, false);
		Kit.Label("CreditsText", menu.credits, "Quiz cards: the game's team");
		Kit.Btn("CreditsClose", menu.credits, () => menu.credits.SetActive(false)).gameObject.AddComponent<BackButtonInvokerAndroid>().pushOnEnable = true;

		// These builders add more keys to labels, so they must run before LoadTranslations.
		// BuildModeScreens also reads the mode buttons made above.
		BuildCustomize(canvas, menu, avatars, labels);
		BuildModeScreens(canvas, menu, player);
		BuildTutorial(canvas, menu, labels);

		LoadTranslations(switcher, labels);
		// PlayerManager and AvatarManager are outside the canvas, so each is filled on its own.
		// Fill touches only components from the game's own assembly and only fields that are still
		// empty.
		Kit.Fill(player.gameObject);
		Kit.Fill(avatars.gameObject);
		Kit.Fill(canvas);
	}

	static GameObject Intro(string name, GameObject canvas, MainMenuController menu)
	{
		// The intro starts hidden, with an English and a Polish label for
		// LanguageSubswitcherOnEnable to switch between. The texts are the same for all four
		// modes.
		GameObject intro = Kit.Obj(name, canvas, false);
		LanguageSubswitcherOnEnable text = intro.AddComponent<LanguageSubswitcherOnEnable>();
		text.english = Kit.Label(name + "English", intro, "A new mode: read how it is played, then choose it again.");
		text.polish = Kit.Label(name + "Polish", intro, "Nowy tryb: przeczytaj, jak się w niego gra, i wybierz go ponownie.");
		Kit.Btn(name + "OK", intro, () => { intro.SetActive(false); menu.fadeGameTitle(false); });
		return intro;
	}

	static GameObject Notice(string name, MainMenuController menu, ProfilesUIController profiles)
	{
		// A hidden notice under NewProfile. Its OK hides it, shows the accept button again and
		// asks the profiles controller to show its back button.
		GameObject notice = Kit.Obj(name, menu.newProfile, false);
		Kit.Btn(name + "OK", notice, () => { notice.SetActive(false); menu.newProfileAcceptBtn.SetActive(true); profiles.showBackInNewProfile(); });
		return notice;
	}

	/// <summary>A menu panel slides in or out: the triggers its Animator and the main menu's get.</summary>
	public static void Slide(MainMenuController menu, GameObject panel, bool inside)
	{
		// The panel, the main menu and the title all get the same trigger, so all three need an
		// Animator. Host counts the panel as slid in while OptionsOn is its latest slide trigger.
		// The back buttons built here call this with inside set to false.
		string trigger = inside ? "OptionsOn" : "OptionsOff";
		panel.GetComponent<Animator>().SetTrigger(trigger);
		menu.main.GetComponent<Animator>().SetTrigger(trigger);
		menu.panelTitle.GetComponent<Animator>().SetTrigger(trigger);
	}

	static void BuildCustomize(GameObject canvas, MainMenuController menu, AvatarManager avatars, Dictionary<string, Text> labels)
	{
		// the buttons' controller comes first on the panel, so it is registered before CustomizeController opens it
		GameObject panel = Kit.Obj("Customize", canvas, false);
		PremiumButtonController buttons = panel.AddComponent<PremiumButtonController>();
		CustomizeController customize = panel.AddComponent<CustomizeController>();
		labels["CustomizeLabel"] = Kit.Label("CustomizeLabel", Kit.Btn("CustomizeButton", menu.main, () => panel.SetActive(true)).gameObject);
		// Both the locked and premium pairs hold the avatar entry first and the card entry second.
		customize.locked = new[] { Kit.Obj("LockedAvatar", panel, false), Kit.Obj("LockedCard", panel, false) };
		customize.premium = new[] { Kit.Obj("PremiumAvatar", panel, false), Kit.Obj("PremiumCard", panel, false) };
		Kit.Btn("ColorUp", panel, avatars.ColorUp);
		Kit.Btn("ColorDown", panel, avatars.ColorDown);
		Kit.Btn("AvatarUp", panel, avatars.AvatarUp);
		Kit.Btn("AvatarDown", panel, avatars.AvatarDown);
		Kit.Btn("GenderSwitch", panel, avatars.GenderSwitch);
		Kit.Btn("BackgroundUp", panel, avatars.BackgroundColorUp);
		Kit.Btn("BackgroundDown", panel, avatars.BackgroundColorDown);
		Kit.Btn("CardBackUp", panel, avatars.CardBackUp);
		Kit.Btn("CardBackDown", panel, avatars.CardBackDown);
		RectTransform highlight = (RectTransform)Kit.Obj("AvatarHighlight", panel).transform;
		// Four avatar slots placed 100 apart along x, all sharing one highlight. Each slot has a
		// child button that calls its AvatarPosition.
		for (int i = 0; i < 4; i++)
		{
			ChooseAvatar slot = Kit.Add<ChooseAvatar>("AvatarSlot" + i, panel);
			slot.bgcolor = highlight;
			slot.transform.localPosition = new Vector3(100 * i, 0, 0);
			Kit.Btn("ChooseAvatar" + i, slot.gameObject, slot.AvatarPosition);
		}
		// Cancel reverts the choices and then hides the panel; its invoker has pushOnEnable set.
		BackButtonInvokerAndroid cancel = Kit.Btn("CustomizeCancel", panel, avatars.CancelCuztomization, () => panel.SetActive(false)).gameObject.AddComponent<BackButtonInvokerAndroid>();
		cancel.pushOnEnable = true;
		// Accept saves the choices, hides the panel, and then calls popInstance on the cancel
		// button's invoker, in that order.
		buttons.accept = Kit.Btn("Accept", panel, avatars.AcceptCustomization, () => panel.SetActive(false), cancel.popInstance);
		buttons.premium = Kit.Btn("GoPremium", panel, () => menu.premiumWindow.SetActive(true));
		// The Locked button has no listener.
		buttons.locked = Kit.Btn("Locked", panel);
		customize.howToUnlock = Kit.Label("HowToUnlock", panel);
		// AvatarManager's preview Images and name Texts are set by reflection to objects on this
		// panel, and each name must be a public field. Because they are set before
		// Kit.Fill(avatars), Fill does not replace them.
		foreach (string n in new[] { "avatar", "avatar2", "avatarBackground", "avatarBackground2", "gameBackground", "cardBanner", "cardBackView" })
			typeof(AvatarManager).GetField(n).SetValue(avatars, Kit.Add<Image>(n, panel));
		foreach (string n in new[] { "avatarName", "avatarColorName", "genderText", "genderText2", "backgroundName", "cardBackName" })
			typeof(AvatarManager).GetField(n).SetValue(avatars, Kit.Label(n, panel));
	}

	static void BuildModeScreens(GameObject canvas, MainMenuController menu, PlayerManager player)
	{
		// The standard screen starts hidden, with six opponent toggles in one group and the first
		// one on; StandardPlay calls assignOpponentAndPlay.
		StandardGameScreenController standard = Kit.Add<StandardGameScreenController>("StandardScreen", canvas, false);
		ToggleGroup opponents = standard.gameObject.AddComponent<ToggleGroup>();
		standard.profileButtons = Enumerable.Range(0, 6).Select(i => Rung<StandardGameButtonController>("Opponent" + i, standard.gameObject, opponents)).ToArray();
		standard.profileButtons[0].GetComponent<Toggle>().isOn = true;
		Kit.Btn("StandardPlay", standard.gameObject, player.assignOpponentAndPlay);
		Kit.Btn("StandardBack", standard.gameObject, () => standard.gameObject.SetActive(false)).gameObject.AddComponent<BackButtonInvokerAndroid>().pushOnEnable = true;
		// After setGameType(1), the Standard button also shows this screen.
		menu.standardButton.GetComponent<Button>().onClick.AddPersistentListener(() => standard.gameObject.SetActive(true));

		RankingGameScreenController ranking = Kit.Add<RankingGameScreenController>("RankingScreen", canvas, false);
		ranking.gameObject.AddComponent<Animator>();
		ranking.gameObject.AddComponent<RankingLeagueAnimation>();
		// Six ladder rungs with no toggle group; the accept button below starts hidden.
		ranking.profileButtons = Enumerable.Range(0, 6).Select(i => Rung<RankingGameButtonController>("Rung" + i, ranking.gameObject, null)).ToArray();
		ranking.league = Kit.Label("League", ranking.gameObject);
		ranking.acceptButton = Kit.Btn("RankingPlay", ranking.gameObject, player.assignOpponentAndPlay).gameObject;
		ranking.acceptButton.SetActive(false);
		Button back = Kit.Btn("RankingBack", ranking.gameObject, () => ranking.gameObject.SetActive(false));
		back.gameObject.AddComponent<BackButtonInvokerAndroid>().pushOnEnable = true;
		ranking.backButton = back.gameObject;
		RankingGameEndScreenControler end = Kit.Add<RankingGameEndScreenControler>("RankingEnd", canvas, false);
		// The end screen's buttonAccept is the Image of its own OK button.
		end.buttonAccept = Kit.Btn("RankingEndOK", end.gameObject, () => end.gameObject.SetActive(false)).GetComponent<Image>();
		ranking.rankingGameEndScreen = end.gameObject;
		// After setGameType(3), the Ranking button also shows the ladder.
		menu.rankingButton.GetComponent<Button>().onClick.AddPersistentListener(() => ranking.gameObject.SetActive(true));
	}

	/// <summary>
	/// Builds a labelled toggle with an Image, an Animator, the rung controller T and five child
	/// elements. T must derive from RankingGameButtonController, so StandardGameButtonController
	/// does too.
	/// </summary>
	static GameObject Rung<T>(string name, GameObject parent, ToggleGroup group) where T : RankingGameButtonController
	{
		Toggle toggle = Kit.Tog(name, parent, group);
		toggle.gameObject.AddComponent<Image>();
		toggle.gameObject.AddComponent<Animator>();
		T rung = toggle.gameObject.AddComponent<T>();
		rung.nickname = Kit.Label("Nickname", toggle.gameObject);
		rung.title = Kit.Label("PlayerTitle", toggle.gameObject);
		rung.rankingNum = Kit.Label("RankingNum", toggle.gameObject);
		rung.buttonImage = Kit.Add<Image>("ButtonImage", toggle.gameObject);
		rung.romb = Kit.Add<Image>("Romb", toggle.gameObject);
		return toggle.gameObject;
	}

	static void BuildTutorial(GameObject canvas, MainMenuController menu, Dictionary<string, Text> labels)
	{
		TutorialList tutorial = Kit.Add<TutorialList>("Tutorial", canvas, false);
		// Reads tutorial.txt beside the executable. Each non-empty line not starting with # is one
		// page of four '|' fields: English title, English text, Polish title, Polish text. A line
		// with fewer fields throws IndexOutOfRangeException.
		string[] lines = File.ReadAllLines(Kit.DataFile("tutorial.txt")).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
		string[][] pages = lines.Select(l => l.Split('|')).ToArray();
		// Page markers run from 1/5 to 5/5 for five pages.
		tutorial.helpPages = pages.Select((p, i) => (i + 1) + "/" + pages.Length).ToArray();
		tutorial.helpTitlesEnglish = pages.Select(p => p[0]).ToArray();
		tutorial.tutorialTextsEnglish = pages.Select(p => p[1]).ToArray();
		tutorial.helpTitlesPolish = pages.Select(p => p[2]).ToArray();
		tutorial.tutorialTextsPolish = pages.Select(p => p[3]).ToArray();
		// The page view starts hidden and is opened by a topic button.
		GameObject page = Kit.Obj("TutorialPage", tutorial.gameObject, false);
		tutorial.title = new Text[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			// A copy per pass, so each topic button opens its own page rather than the value i
			// holds after the loop.
			int index = i;
			tutorial.title[i] = Kit.Label("TopicTitle" + i, Kit.Btn("Topic" + i, tutorial.gameObject, () => { page.SetActive(true); tutorial.TutorialOpenPage(index); }).gameObject);
		}
		tutorial.helpPage = Kit.Label("HelpPage", page);
		tutorial.helpTitle = Kit.Label("HelpTitle", page);
		tutorial.tutorialText = Kit.Label("HelpText", page);
		Kit.Btn("HelpNext", page, tutorial.TutorialUp);
		Kit.Btn("HelpPrevious", page, tutorial.TutorialDown);
		Kit.Btn("HelpClose", page, () => page.SetActive(false));
		Kit.Btn("TutorialClose", tutorial.gameObject, () => tutorial.gameObject.SetActive(false)).gameObject.AddComponent<BackButtonInvokerAndroid>().pushOnEnable = true;
		// The tutorial button shows the list and then calls TutorialOpenList.
		labels["TutorialLabel"] = Kit.Label("TutorialLabel", Kit.Btn("TutorialButton", menu.main, () => tutorial.gameObject.SetActive(true), tutorial.TutorialOpenList).gameObject);
	}
}

/// <summary>
/// The event at the end of the menu's intro animation: it opens the mode menu when the player
/// came back from a game (MainMenuController.showGameTypesMenu).
/// </summary>
public class MenuIntroAnimation : MonoBehaviour
{
	/// <summary>
	/// Set on the first Update that finds an initialized menu, so showGameTypesMenu is called once
	/// per component.
	/// </summary>
	bool played;

	void Update()
	{
		// Waits frame by frame until the menu instance exists and reports itself initialized.
		if (played || MainMenuController.instance == null || !MainMenuController.instance.initializedMenu) return;
		played = true;
		MainMenuController.instance.showGameTypesMenu();
	}
}

/// <summary>The ladder's NewLeague animation, whose event refills the ladder for the new league.</summary>
public class RankingLeagueAnimation : MonoBehaviour
{
	/// <summary>
	/// How many of the Animator's triggers have already been checked.
	/// </summary>
	int seen;

	void Update()
	{
		List<string> triggers = GetComponent<Animator>().Triggers;
		// Each trigger set since the last check is looked at once. With triggers [OptionsOn,
		// NewLeague] and seen at 0, one call is made and seen becomes 2; two NewLeague triggers in
		// one frame give two calls.
		for (; seen < triggers.Count; seen++)
			if (triggers[seen] == "NewLeague") GetComponent<RankingGameScreenController>().switchToNextLeagueEvent();
	}
}
