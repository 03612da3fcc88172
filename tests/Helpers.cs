using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine with its own empty save folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string SaveDir;

	protected EngineTest()
	{
		SaveDir = Path.Combine(Path.GetTempPath(), "quizcards-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		Environment.SetEnvironmentVariable("QUIZ_SAVE_DIR", SaveDir);
		Engine.Reset();
		PlayerManager.savepath = SaveDir;
		UserAccountManager.loggedUserA = UserAccountManager.loggedUserB = null;
		MainMenuController.cameBackFromGame = 0;
		BackButtonInvokerAndroid.currentScriptInstance = null;
		LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.POLISH;
	}

	/// <summary>Starts the program as the example does, with the arguments given, and clicks Start.</summary>
	protected static void Launch(params string[] args)
	{
		Host.Start(args);
		Assert.Equal("ok", Host.Do("click Start"));
	}

	protected static string Screen() { return Host.Show(); }

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}

	protected static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
}

/// <summary>Plays the game as a person does, through the example's actions.</summary>
public abstract class GameTest : EngineTest
{
	/// <summary>
	/// Plays the player's part as a person does through the example's actions: picks a card,
	/// confirms it, answers (right when asked), goes on, until the menu is back.
	/// </summary>
	protected static void PlayMatch(bool answerRight = true, int maxActions = 400)
	{
		PlayUntil(() => Engine.ActiveScene != 2, answerRight, maxActions);
	}

	/// <summary>Plays the player's part until the condition holds.</summary>
	protected static void PlayUntil(System.Func<bool> done, bool answerRight = true, int maxActions = 400)
	{
		for (int i = 0; i < maxActions && !done(); i++)
		{
			GameStatesManager game = GameStatesManager.instance;
			string screen = Screen();
			if (game == null || !game.gameObject.activeSelf) { Host.Do("wait 0.5"); continue; }
			if (screen.Contains("BonusNo")) Host.Do("click BonusNo");
			else if (screen.Contains("PlayCard")) Host.Do("click PlayCard");
			else if (screen.Contains("Answer0") && game.whosTurn == PlayerSide.PlayerA && game.currentGameState == GameState.QuizBonusOrAnswerSelection)
				Host.Do("click " + Answer(answerRight));
			else if (screen.Contains(" Next")) Host.Do("click Next");
			else if (screen.Contains("SummaryNext")) Host.Do("click SummaryNext");
			else if (screen.Contains("SummaryMenu")) Host.Do("click SummaryMenu");
			else if (game.currentGameState == GameState.CardOrBonusSelection && game.whosTurn == PlayerSide.PlayerA && game.animationState == 4)
				Host.Do("tap " + game.playerA.gameSession.sessionLogic.cards[0].name);
			else Host.Do("wait 0.5");
		}
	}

	protected static string Answer(bool right)
	{
		GameObject card = UnityEngine.Object.FindObjectsOfType<CardController>().First(c => c.cardQA.activeInHierarchy).gameObject;
		Button answer = card.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text.StartsWith("Right") || b.GetComponentInChildren<Text>().text.StartsWith("Dobra") ? right : !right);
		return answer.name;
	}

	protected static void NewProfile(string name)
	{
		Launch();
		Host.Do("type NickName " + name);
		Host.Do("click NewProfileAccept");
	}


	/// <summary>Opens the play menu and chooses the mode, past its intro.</summary>
	protected static void ChooseMode(string button)
	{
		Host.Do("click Play");
		Host.Do("click " + button);
		string intro = button + "IntroOK";
		if (Screen().Contains(intro)) { Host.Do("click " + intro); Host.Do("click " + button); }
	}

	/// <summary>A quick match whose first six cards are the codes given (three for each player).</summary>
	protected static void StartWithCards(params int[] codes)
	{
		NewProfile("Ann");
		UserAccountManager.loggedUserA.playerCardsArray1080.InsertRange(0, codes);
		ChooseMode("QuickGame");
	}

	/// <summary>Every bot answers right (0) or wrong (2) from now on.</summary>
	protected static void BotsAlways(int mode)
	{
		foreach (UserAccount bot in PlayerManager.instance.userAccountManager.fakeLocalUsers) bot.bot.bestNormalOrWorst = mode;
	}

	protected static GameStatesManager Game { get { return GameStatesManager.instance; } }
}
