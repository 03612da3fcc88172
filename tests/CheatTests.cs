/*
 * Drives the whole game through Host commands to check the --training and --cheat launch modes and
 * several small screen behaviours. Training must play the scheduled bot-versus-bot matches one
 * after another, return to the menu once the schedule is empty, and export player stats on the
 * next launch. Cheat mode maps number and letter keys to bonuses, time scale, xp, anti-aliasing,
 * answer highlighting and autoplay. Most tests start from NewProfile, so a logged-in profile and
 * the main menu exist first.
 */
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

public class CheatAndTrainingTests : GameTest
{
	[Fact]
	public void TrainingPlaysTheScheduleBotAgainstBot()
	{
		NewProfile("Ann");
		Launch("--training");
		UserTrainingSimulation training = PlayerManager.instance.training;
		// The schedule size is read before any match, so each finished match shows as a drop of
		// exactly one.
		int scheduled = training.simulations.Count;
		Assert.True(scheduled > 50);
		Assert.Equal(PlayerType.AUTOMATIC_LOCAL, UserAccountManager.loggedUserA.playerType);
		// the quick game's pick of the first opponent (by xp) must not be the scheduled bot itself
		UserAccountManager.loggedUserA.gameSession.overallStatistics.xpPoints = 1000000;
		ChooseMode("QuickGame");
		UserAccount a = UserAccountManager.loggedUserA, b = UserAccountManager.loggedUserB;
		// simulations[0] already names the match that follows this quick game. Its A side must
		// become loggedUserA once the quick game ends.
		UserAccount nextA = PlayerManager.instance.userAccountManager.fakeLocalUsers[training.simulations[0].userA];
		// Waits up to 600 one-second steps for the quick game to finish and the schedule to
		// shrink.
		for (int i = 0; i < 600 && training.simulations.Count == scheduled; i++) Host.Do("wait 1");
		Assert.Equal(scheduled - 1, training.simulations.Count);
		// Scene 2 is still active, so the next scheduled match has started without a return to the
		// menu.
		Assert.Equal(2, Engine.ActiveScene);
		// Distinct counts each account once, so one game each for two accounts, or two games for
		// one account, both sum to 2.
		UserAccount[] played = new[] { a, b }.Distinct().ToArray();
		Assert.Equal(2, played.Sum(u => u.gameSession.overallStatistics.gamesPlayed));
		Assert.Equal(2, played.Sum(u => u.gameSession.overallStatistics.analisysTable.Sum(row => row.sessionCount)));
		Assert.Same(nextA, UserAccountManager.loggedUserA);

		// An empty schedule must send training back to scene 1, the menu.
		training.simulations.Clear();
		for (int i = 0; i < 600 && Engine.ActiveScene == 2; i++) Host.Do("wait 1");
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Empty(Engine.Exceptions);
		string export = Path.Combine(System.Environment.CurrentDirectory, @"C:\superusersStats.txt");
		// The old export is removed first, so the read after the relaunch sees only what that
		// launch wrote.
		File.Delete(export);
		Launch("--training");
		Assert.Contains(a.nickname + "\n", File.ReadAllText(export));
		File.Delete(export);
		// The relaunch reloads bots from disk, so a's games played must match the saved count.
		Assert.Equal(a.gameSession.overallStatistics.gamesPlayed, PlayerManager.instance.userAccountManager.fakeLocalUsers.Single(u => u.nickname == a.nickname).gameSession.overallStatistics.gamesPlayed);
	}
}

public class CheatModeTests : GameTest
{
	[Fact]
	public void CheatKeysGiveBonusesScaleTimeAddXpShowTheAnswerAndPlayOnTheirOwn()
	{
		NewProfile("Ann");
		Launch("--cheat");
		// Every bot now answers wrong, which lets player A win the match.
		BotsAlways(2);
		// These six codes are dealt first, three to each player. By the code digits they hold
		// categories 1, 4, 7, 10, 13 and 16.
		UserAccountManager.loggedUserA.playerCardsArray1080.InsertRange(0, new[] { 1011001, 1041001, 1071001, 1101001, 1131001, 1161001 });
		ChooseMode("QuickGame");
		PlayUntil(() => Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.CardOrBonusSelection && Game.animationState == 4);
		BonusController changeCard = Game.playerABonuses.GetComponentsInChildren<BonusController>(true).Single(b => b.type == BonusType.ChangeCard);
		// The first Alpha1 press gives one ChangeCard bonus and the second takes it away, so the
		// count goes 1 and then 0.
		Host.Do("key Alpha1");
		Assert.Equal(1, changeCard.count);
		Host.Do("key Alpha1");
		Assert.Equal(0, changeCard.count);
		// Alpha9 sets the time scale to 9 and Alpha8 restores it to 1.
		Host.Do("key Alpha9");
		Assert.Equal(9f, Time.timeScale);
		Host.Do("key Alpha8");
		Assert.Equal(1f, Time.timeScale);
		int xp = Game.playerA.gameSession.overallStatistics.xpPoints;
		// Each E press adds 1000 xp. Five presses add 5000 and lift the new profile to level 2.
		for (int i = 0; i < 5; i++) Host.Do("key E");
		Assert.Equal(xp + 5000, Game.playerA.gameSession.overallStatistics.xpPoints);
		Assert.Equal(2, Game.playerA.gameSession.overallStatistics.xpLevel);
		// The A key sets anti-aliasing to 2.
		Host.Do("key A");
		Assert.Equal(2, QualitySettings.antiAliasing);

		PlayUntil(() => Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.QuizBonusOrAnswerSelection && Screen().Contains("Answer0"));
		CardController card = Object.FindObjectsOfType<CardController>().First(c => c.cardQA.activeInHierarchy);
		int right = Enumerable.Range(0, 4).First(i => card.answers[i].isAnswerCorrect());
		// In cheat mode the correct answer's text is white. Its index is found through
		// isAnswerCorrect, not from the screen.
		Assert.Equal(Color.white, card.answerObjects[right].GetComponentInChildren<UnityEngine.UI.Text>().color);
		// W lets the match play on its own. Player A still wins because the bots answer wrong, and
		// player A is MANUAL_LOCAL again by the summary.
		Host.Do("key W");
		for (int i = 0; i < 400 && Game.currentGameState != GameState.Summary; i++) Host.Do("wait 0.5");
		Assert.Equal(1, Game.playerA.gameSession.currentSessionStatistics.winloseordraw);
		Assert.Equal(PlayerType.MANUAL_LOCAL, Game.playerA.playerType);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FpsCounterShowsOnlyWhenChosen()
	{
		NewProfile("Ann");
		Host.Do("click Options");
		Host.Do("click ShowFPS");
		// The counter line appears only while ShowFPS is on, with a value of 20 expected.
		Assert.Matches("FpsText: 20\\b", Screen());
		Host.Do("click ShowFPS");
		Assert.DoesNotContain("FpsText", Screen());
	}

	[Fact]
	public void SmallBehaviours()
	{
		// Starts without clicking Start, so the title scene's nine rotating cubes can be checked
		// before the menu.
		Host.Start(new string[0]);
		Assert.Equal(9, Object.FindObjectsOfType<CubeRotation>().Length);
		Assert.NotEqual(Vector3.zero, Kit.Find("Cube").transform.eulerAngles);
		Host.Do("click Start");
		// After Start the screen is kept from sleeping.
		Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
		Host.Do("type NickName Ann");
		Host.Do("click NewProfileAccept");
		Host.Do("click Options");
		UnityEngine.UI.Text polish = Kit.Find("Polish").GetComponentInChildren<UnityEngine.UI.Text>();
		UnityEngine.UI.Text english = Kit.Find("English").GetComponentInChildren<UnityEngine.UI.Text>();
		Host.Do("click Polish");
		// The chosen language is marked by the bold font and by a colour that differs from the
		// other option.
		Assert.Equal("Bold", polish.font.name);
		Assert.Equal("Regular", english.font.name);
		Assert.NotEqual(polish.color, english.color);
		Host.Do("key Escape");
		Host.Do("click Play");
		Host.Do("click QuickGame");
		// The intro shown follows the chosen language.
		Assert.Contains("QuickGameIntroPolish", Screen());
		Assert.DoesNotContain("QuickGameIntroEnglish", Screen());
		Host.Do("click QuickGameIntroOK");
		Host.Do("click PlayBack");
		Host.Do("click CustomizeButton");
		Host.Do("click ChooseAvatar2");
		Assert.Equal(Kit.Find("AvatarSlot2").transform.localPosition, Kit.Find("AvatarHighlight").transform.localPosition);
		Host.Do("click CustomizeCancel");

		// A 1536×2048 screen is set before the match. The background's x scale of about 1.33
		// equals (1536/2048) / (1080/1920) = 0.75 / 0.5625. The size is reset to 1080×1920
		// afterwards.
		UnityEngine.Screen.width = 1536;
		UnityEngine.Screen.height = 2048;
		ChooseMode("QuickGame");
		Assert.InRange(Kit.Find("Background").transform.localScale.x, 1.33f, 1.34f);
		UnityEngine.Screen.width = 1080;
		UnityEngine.Screen.height = 1920;
		Assert.True(Kit.Find("TitleA").GetComponent<UnityEngine.UI.Outline>().enabled);
		PlayUntil(() => Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.CardOrBonusSelection && Game.animationState == 4);
		// Escape opens the pause menu, and PauseToggle shows and then hides the Paused text.
		Host.Do("key Escape");
		Host.Do("click PauseToggle");
		Assert.Contains("PausedText: Paused", Screen());
		Host.Do("click PauseToggle");
		Assert.DoesNotContain("PausedText", Screen());
		GameObject card = Game.playerA.gameSession.sessionLogic.cards[0];
		// Unity finishes a destroy only at the end of a frame, so a frame is run before the null
		// comparison confirms the card is gone.
		card.GetComponent<DestroyObj>().DestroyObject();
		Engine.RunFrame();
		Assert.True(card == null);
	}
}
