// The game scene (build index 2) and the card prefab KartaPrefab, built in code as Unity's scene and
// prefab files would hold them. CardSlotAnimation stands for the cards' animation clips.
using System;
using System.Collections.Generic;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Every BonusType name except Unassigned, in the order Enum.GetNames gives them. A name's
	/// index here sets its bonus's x position in Build, so adding a type moves every bonus after
	/// it.
	/// </summary>
	public static readonly string[] BonusNames = Enum.GetNames(typeof(BonusType)).Where(n => n != "Unassigned").ToArray();

	/// <summary>
	/// Builds every object of the game scene, and the order matters. Fields set directly come
	/// first. Kit.Fill then gives the game's components placeholder children for their still-empty
	/// engine-typed fields. Only after that are those placeholders switched on or given Text. The
	/// card prefab is registered last.
	/// </summary>
	public static void Build()
	{
		LanguageSwitcher switcher = Kit.Add<LanguageSwitcher>("LanguageSwitcher");
		// An empty label map makes LoadTranslations keep only the unlabelled lines in
		// switcher.translations and drop every 'label ...' line, since no Text here is bound to a
		// key.
		MenuScene.LoadTranslations(switcher, new Dictionary<string, Text>());

		GameObject camera = Kit.Obj("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraShaker>();
		// This ShakeManager is handed to the two wrong-answer statements below, whose clip calls
		// it.
		ShakeManager shaker = camera.AddComponent<ShakeManager>();

		GameObject root = Kit.Obj("Game");
		GameObject managers = Kit.Obj("Managers", root);
		EventsManager events = Kit.Add<EventsManager>("EventsManager", managers);
		GameStatesManager game = Kit.Add<GameStatesManager>("GameStatesManager", root);
		events.gameStatesManager = game;
		// The Game root itself is the root of the animated objects, so every child built under it
		// below is included.
		game.rootOfGOsWithAnimators = root;
		game.roundsPerSession = 6;
		game.cardBuilder = Kit.Add<CardBuilder>("CardBuilder", managers);
		game.soundManager = Kit.Add<SoundManager>("SoundManager", managers);
		Kit.Add<NewSoundManager>("NewSoundManager", managers);
		game.levelLoader = Kit.Add<LevelLoader>("LevelLoader", root);
		Kit.Add<FpsCount>("FPS", root).fpsShow = Kit.Label("fps", root);

		GameObject background = Kit.Obj("Background", root);
		game.gameBackgroundSprite = background.AddComponent<SpriteRenderer>();
		background.AddComponent<BackgroundScaler>();
		game.zaslonaFejdowana = Kit.Obj("Curtain", root);
		game.zaslonaFejdowana.AddComponent<SpriteRenderer>();
		// Six controllers named CardA0, CardA1, CardA2, CardB0, CardB1 and CardB2: the first three
		// are side A, and i % 3 gives the slot digit, so i = 4 gives CardB1. CardSlotAnimation
		// reads the fifth character as the side and the sixth as the slot, so the names must keep
		// this shape.
		game.animatorControllers = Enumerable.Range(0, 6).Select(i => new RuntimeAnimatorController((i < 3 ? "CardA" : "CardB") + i % 3)).ToArray();
		game.playerACardsPosition = Kit.Obj("PlayerACards", root);
		game.playerBCardsPosition = Kit.Obj("PlayerBCards", root);
		game.cardPositions = Kit.Obj("Deck", root);
		game.cardLight = Kit.Add<Light>("CardLight", root);
		game.timerRozgrywki = Kit.Obj("MoveTimer", root);
		game.timerRozgrywki.AddComponent<TimerRozgrywki>().slider = Kit.Add<Slider>("MoveTimerSlider", game.timerRozgrywki);

		// One label per StatementType name, in enum name order, with its text split at capitals by
		// Words. Host shows each one only while its Animator's OnOff is above 0, hence the
		// Animator.
		game.statementsArray = Enum.GetNames(typeof(StatementType)).Select(n =>
		{
			Text statement = Kit.Label(n, root, Words(n));
			statement.gameObject.AddComponent<Animator>();
			statement.gameObject.AddComponent<Image>();
			// Both the top and bottom wrong-answer statements get the clip, and either one coming
			// on shakes the camera for player A.
			if (n == "YourWrongAnswerTop" || n == "YourWrongAnswerBottom") statement.gameObject.AddComponent<WrongAnswerStatementAnimation>().shakeManager = shaker;
			return statement.gameObject;
		}).ToArray();
		game.playerAAvatars = Images("PlayerAAvatar", root, 4);
		game.playerBAvatars = Images("PlayerBAvatar", root, 4);
		game.playerAAvatarBgs = Images("PlayerAAvatarBg", root, 4);
		game.playerBAvatarBgs = Images("PlayerBAvatarBg", root, 4);
		// Each particle object is stored by reflection in the public GameStatesManager field of
		// the same name. A name without such a public field makes GetField return null and
		// SetValue throw.
		foreach (string n in new[] { "particleLeft", "particleMiddle", "particleRight" })
		{
			GameObject particle = Kit.Obj(n, root, false);
			particle.AddComponent<ParticleSystem>();
			typeof(GameStatesManager).GetField(n).SetValue(game, particle);
		}
		game.titleA = Kit.Label("TitleA", root);
		game.titleA.gameObject.AddComponent<Outline>();
		game.titleA.gameObject.AddComponent<TitleColor>();

		// player A's bonuses: one BonusController and BonusDrag per type, on its panel
		game.playerABonuses = Kit.Obj("PlayerABonuses", root);
		game.playerACardBonuses = Kit.Obj("CardBonuses", game.playerABonuses);
		game.playerAQuizBonuses = Kit.Obj("QuizBonuses", game.playerABonuses);
		game.playerALuckBonus = Kit.Obj("LuckPanel", game.playerABonuses);
		// Bonus i is parsed back from its name, put on the panel of its kind and placed at x =
		// -450 + 150 * i, so the first sits at -450 and the fourth at 0.
		for (int i = 0; i < BonusNames.Length; i++)
		{
			BonusType type = (BonusType)Enum.Parse(typeof(BonusType), BonusNames[i]);
			// Luck goes to the luck panel; FiftyFifty, DoubleTime and ChooseAgain go to the quiz
			// panel; every other type goes to the card panel.
			GameObject panel = type == BonusType.Luck ? game.playerALuckBonus
				: type == BonusType.FiftyFifty || type == BonusType.DoubleTime || type == BonusType.ChooseAgain ? game.playerAQuizBonuses : game.playerACardBonuses;
			BonusController bonus = Kit.Add<BonusController>(BonusNames[i] + "Bonus", panel);
			bonus.type = type;
			// Only bonuses on the quiz panel are Quiz; the luck bonus counts as Card.
			bonus.bonusMainType = panel == game.playerAQuizBonuses ? BonusController.BonusMainType.Quiz : BonusController.BonusMainType.Card;
			bonus.transform.position = new Vector3(-450 + 150 * i, -900, -1);
			bonus.mycamera = camera.GetComponent<Camera>();
			// BonusDrag reports its drops through the events manager built above.
			bonus.gameObject.AddComponent<BonusDrag>().eventManager = events;
			bonus.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			Kit.Obj("Sprite", bonus.gameObject).AddComponent<SpriteRenderer>();
		}

		// the pop-ups and their buttons
		game.cardSelectedPopUp = Kit.Obj("CardSelectedPopUp", root, false);
		Kit.Btn("PlayCard", game.cardSelectedPopUp, game.yesClickedPopUpCardSelection);
		game.buttonBack = Kit.Btn("ChooseOther", game.cardSelectedPopUp, events.noClickedPopUpCardSelection).gameObject;
		// The Next button exists from the start but stays hidden.
		game.buttonDalej = Kit.Btn("Next", root, game.dalejClicked).gameObject;
		game.buttonDalej.SetActive(false);
		game.popUpChooseCategory = Kit.Obj("ChooseCategoryPopUp", root, false);
		for (int i = 0; i < 3; i++)
		{
			// Each pass takes a copy so its lambda keeps its own category number. Capturing i
			// itself would give every button the value 3 that i holds after the loop.
			int index = i;
			Kit.Label("CategoryName", Kit.Btn("Category" + i, game.popUpChooseCategory, () => events.categoryChangeButtonClicked(index)).gameObject);
		}
		game.rewardedAd = Kit.Obj("BonusOffer", root);
		// The Animator lets Host hide the offer while its OnOff parameter is not above 0.
		game.rewardedAd.AddComponent<Animator>();
		game.rewardedAd.AddComponent<RewardedAdController>().rewardedAdText = Kit.Label("BonusOfferText", game.rewardedAd);
		Kit.Btn("BonusYes", game.rewardedAd, game.showVideoAdOrGetBonus);
		Kit.Btn("BonusNo", game.rewardedAd, game.cancelVideoAdOrBonus);

		// the pause menu: Escape slides it in and stops the game's Update
		game.overlayMenu = Kit.Obj("PauseMenu", root, false);
		game.overlayMenu.AddComponent<Animator>();
		MenuConfig config = game.overlayMenu.AddComponent<MenuConfig>();
		config.eventsManager = events;
		events.volumeSlider = Kit.Add<Slider>("PauseEffectsVolume", game.overlayMenu);
		events.volumeSliderSpeech = Kit.Add<Slider>("PauseSpeechVolume", game.overlayMenu);
		// the inspector's starting value, unlike the saved volumes (0 at first, -80 muted), so loadVolume's setting calls back
		foreach (Slider s in new[] { events.volumeSlider, events.volumeSliderSpeech }) { s.minValue = -30f; s.maxValue = 0f; s.value = -15.5f; }
		// The listener drops the slider value and calls the handler with no argument.
		events.volumeSlider.onValueChanged.AddPersistentListener(v => events.onVolumeChanged());
		events.volumeSliderSpeech.onValueChanged.AddPersistentListener(v => events.onVolumeChangedSpeech());
		// Resume unpauses first and then sets OptionsOff. Host counts the pause menu as slid out
		// once OptionsOff is its latest slide trigger.
		Kit.Btn("Resume", game.overlayMenu, events.unpauseGame, () => game.overlayMenu.GetComponent<Animator>().SetTrigger("OptionsOff"));
		// ExitGame runs game.quit before the level loader's exit, in the order they are listed.
		Kit.Btn("ExitGame", game.overlayMenu, game.quit, game.levelLoader.exitGameFromOverlayMenu);
		Kit.Btn("Quit", game.overlayMenu, config.wyjscieClicked);
		PauseTest pauseTest = game.overlayMenu.AddComponent<PauseTest>();
		pauseTest.text = Kit.Label("PausedText", game.overlayMenu, "Paused").gameObject;
		pauseTest.text.SetActive(false);
		Kit.Btn("PauseToggle", game.overlayMenu, pauseTest.setActive);
		events.menu = game.overlayMenu;

		// the summary
		game.gameSummary = Kit.Obj("Summary", root);
		game.gameSummary.AddComponent<Animator>();
		GameSummaryController summary = Kit.Add<GameSummaryController>("SummaryValues", game.gameSummary);
		game.gameSummaryController = summary;
		summary.soundManager = game.soundManager;
		// Four stars, each a child of the summary with its own Animator.
		summary.stars = Enumerable.Range(0, 4).Select(i => { GameObject s = Kit.Obj("Star" + i, game.gameSummary); s.AddComponent<Animator>(); return s; }).ToArray();
		summary.nextButton = Kit.Btn("SummaryNext", game.gameSummary, events.summaryButtonClick).gameObject;
		summary.returnButton = Kit.Btn("SummaryMenu", game.gameSummary, events.summaryButtonReturnClick).gameObject;
		// Fill must run before the next loop. It creates the still-empty Text fields, such as the
		// level and bonus point labels, which would otherwise be null when set to "0".
		Kit.Fill(summary.gameObject);
		foreach (Text t in new[] { summary.level1points, summary.level2points, summary.level3points, summary.luckBonusPoints, summary.powerUpBonusPoints,
			summary.sessionPoints, summary.winPoints, summary.xpPoints, summary.currentXpLevel }) t.text = "0";

		// The caption's text field points at its own object, and its Text and Canvas sit on that
		// same object; the events manager receives the object as horizontalText.
		TextHorizontal caption = Kit.Add<TextHorizontal>("Caption", root);
		caption.text = caption.gameObject;
		caption.horizontalText = caption.gameObject.AddComponent<Text>();
		caption.canvasForValues = caption.gameObject.AddComponent<Canvas>();
		events.horizontalText = caption.gameObject;

		// Fills whatever the game's components under root still lack, inactive components
		// included. GameObject fields get hidden children, which is why the objects named in the
		// next two loops are switched on afterwards.
		Kit.Fill(root);
		// These fields are read by reflection after Fill, then activated and given a Text. Each
		// name must be a public GameObject field that already holds an object.
		foreach (string n in new[] { "survivalYouSurvived", "survivalGameNum", "survivalScore", "survivalStatement", "endGameText", "player1pointsText", "player2pointsText" })
		{
			GameObject g = (GameObject)typeof(GameStatesManager).GetField(n).GetValue(game);
			g.SetActive(true);
			g.AddComponent<Text>();
		}
		foreach (string n in new[] { "survivalScreen", "survivalNewRecord", "versusScreen", "arrows", "squares", "baner1", "baner2" })
			((GameObject)typeof(GameStatesManager).GetField(n).GetValue(game)).SetActive(true);
		// Fill named this object after its field, arrows; it is renamed here.
		game.arrows.name = "Arrows";
		foreach (Text merge in new[] { game.mergeBonusLeft, game.mergeBonusMiddle, game.mergeBonusRight }) merge.gameObject.AddComponent<Animator>();

		// The prefab is stored as an asset, not placed in the scene.
		Engine.RegisterAsset("KartaPrefab", BuildCard());
	}

	/// <summary>
	/// Puts a space before each upper-case letter except the first character. YourWrongAnswerTop
	/// becomes "Your Wrong Answer Top", and a run of capitals is split letter by letter, so "ABC"
	/// gives "A B C". An empty name gives an empty string.
	/// </summary>
	static string Words(string name)
	{
		return string.Concat(name.Select((c, i) => i > 0 && char.IsUpper(c) ? " " + c : c.ToString()));
	}

	/// <summary>
	/// Creates count Image objects under parent, each named with its index appended: PlayerAAvatar0
	/// to PlayerAAvatar3 for a count of 4.
	/// </summary>
	static Image[] Images(string name, GameObject parent, int count)
	{
		return Enumerable.Range(0, count).Select(i => Kit.Add<Image>(name + i, parent)).ToArray();
	}

	/// <summary>The card prefab: an inactive object outside the scene that CardBuilder clones.</summary>
	static GameObject BuildCard()
	{
		// Inactive and without a parent, so the template itself never takes part in the scene.
		GameObject card = Kit.Obj("KartaPrefab", null, false);
		CardController controller = card.AddComponent<CardController>();
		card.AddComponent<CardClickEventListener>();
		// CardSlotAnimation looks up DestroyObj and the Animator every frame, so both must be on
		// the card.
		card.AddComponent<DestroyObj>();
		card.AddComponent<Animator>();
		// The card's hit area is 250 by 350.
		card.AddComponent<BoxCollider>().size = new Vector3(250, 350, 1);
		card.AddComponent<MeshRenderer>();
		card.AddComponent<CardSlotAnimation>();
		Kit.Obj("CardCanvas", card).AddComponent<Canvas>();
		controller.fill1 = Kit.Obj("Fill1", card);
		controller.fill1.AddComponent<Image>();
		controller.fill2 = Kit.Obj("Fill2", card);
		controller.fill2.AddComponent<SpriteRenderer>();
		controller.cardCategory = Kit.Label("Category", card).gameObject;
		controller.komentarz = Kit.Label("Comment", card);
		controller.komentarz.gameObject.AddComponent<Outline>();
		controller.komentarzRewers = Kit.Label("CommentBack", card);
		controller.difficulty = Kit.Obj("Difficulty", card);
		controller.difficulty.transform.localPosition = new Vector3(100, 150, -1);
		// The difficulty symbol has its own 40 by 40 collider, placed at (100, 150) one unit in
		// front of the card.
		controller.difficulty.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		DifficultySymbolController symbol = controller.difficulty.AddComponent<DifficultySymbolController>();
		symbol.difficultyText = Kit.Label("DifficultyText", controller.difficulty);
		controller.slider = Kit.Add<Slider>("AnswerTimer", card);
		controller.slider.gameObject.AddComponent<SliderTimer>();
		// The answer buttons are children of the card, not of QA. Host hides any object named
		// Answer... on a card whose QA object is inactive.
		controller.cardQA = Kit.Obj("QA", card);
		controller.cardQuestion = Kit.Label("Question", controller.cardQA).gameObject;
		for (int i = 0; i < 4; i++)
		{
			Button answer = Kit.Btn("Answer" + i, card);
			Kit.Label("Answer" + i + "Text", answer.gameObject);
			// answerObjects receives the answers in order, Answer0 to Answer3.
			controller.answerObjects.Add(answer.gameObject);
		}
		return card;
	}
}

/// <summary>
/// Stands for the cards' animation clips: a card goes to the table slot of the controller it was
/// given (CardA0..CardB2) and takes that slot's name, so a player can tap it; a card passed to the
/// opponent goes to the middle as PassedCard; a card merged away into a bonus (its clip's state
/// set by GameMechanics, the card out of its player's hand) is destroyed by its clip's end event.
/// </summary>
public class CardSlotAnimation : MonoBehaviour
{
	/// <summary>The merge clips' states of the cards merged away, for player A and player B.</summary>
	static readonly int[] mergedAwayA = { 12, 14, 17 }, mergedAwayB = { 9, 12, 14 };
	/// <summary>
	/// The time between noticing a merge and destroying the card.
	/// </summary>
	const float mergeClipSeconds = 0.5f;
	/// <summary>
	/// Negative until a merge is noticed; after that, the Time.time at which it was noticed.
	/// </summary>
	float mergedAt = -1f;

	/// <summary>
	/// Each frame the card either notices a merge, is destroyed half a second after one, is shown
	/// in the middle as a passed card, or is placed on its controller's slot. Destruction and the
	/// passed case end the frame's work early.
	/// </summary>
	void LateUpdate()
	{
		// Null until the card is given one of the six controllers; until then the card is left
		// where it is.
		RuntimeAnimatorController slot = GetComponent<Animator>().runtimeAnimatorController;
		GameStatesManager game = GameStatesManager.instance;
		// Checked only until a merge is noticed, so the timestamp is set just once.
		if (game != null && slot != null && mergedAt < 0)
		{
			// The fifth character of the controller name is the side: CardA1 gives 'A'.
			bool sideA = slot.name[4] == 'A';
			int state = GetComponent<Animator>().GetInteger(sideA ? "CardAnimA" : "CardAnimB");
			// A merge needs two things: the side's animation parameter in one of the listed
			// states, and the card no longer among its player's session cards. For example, a side
			// B card in state 12 counts only once it has left player B's list.
			if ((sideA ? mergedAwayA : mergedAwayB).Contains(state) && !(sideA ? game.playerA : game.playerB).gameSession.sessionLogic.cards.Contains(gameObject)) mergedAt = Time.time;
		}
		// A merge noticed at 10.0 s destroys the card on the first frame at or after 10.5 s.
		if (mergedAt >= 0 && Time.time - mergedAt >= mergeClipSeconds)
		{
			GetComponent<DestroyObj>().DestroyObject();
			return;
		}
		// A passed card is renamed PassedCard and held at the origin every frame, whatever its
		// slot.
		if (game != null && game.isCardPassedToOpponent && game.cardPassedToOpponent == gameObject)
		{
			gameObject.name = "PassedCard";
			transform.position = Vector3.zero;
			return;
		}
		if (slot == null) return;
		// The sixth character read as a digit: CardB2 gives 2, so x = -300 + 300 * 2 = 300, and
		// side B gives y = 450. Side A cards sit at y = -450.
		int index = slot.name[5] - '0';
		// Taking the controller's name lets the card be found by it, for example by tapping
		// CardA1.
		gameObject.name = slot.name;
		transform.position = new Vector3(-300 + 300 * index, slot.name[4] == 'A' ? -450 : 450, 0);
	}
}

/// <summary>The clip of player A's wrong-answer statement, whose event shakes the camera as it comes on.</summary>
public class WrongAnswerStatementAnimation : MonoBehaviour
{
	public ShakeManager shakeManager;
	/// <summary>
	/// Whether the statement was on during the previous frame.
	/// </summary>
	bool shown;

	void LateUpdate()
	{
		bool on = GetComponent<Animator>().GetInteger("OnOff") > 0;
		// Shakes only on the frame the parameter rises above 0. OnOff going 0, 1, 1, 0, 1 shakes
		// twice.
		if (on && !shown) shakeManager.letsShakeCameraPlayerA();
		shown = on;
	}
}
