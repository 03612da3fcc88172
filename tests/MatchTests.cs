/*
 * Plays full matches through Host and the PlayUntil helper. The tests cover a quick match from
 * deal to saved result, each bonus and how it is earned, the video bonus offer, and the survival,
 * standard, ranking and pause flows. Outcomes are steered in three ways: fixed codes placed at the
 * top of player A's deck with StartWithCards, bots that always answer wrong or right with
 * BotsAlways, and bonuses granted directly with addBonus. Results are read back through fresh
 * UserAccountManager instances, so they are checked as saved. Scene 1 is the menu and scene 2 the
 * match throughout.
 */
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	[Fact]
	public void QuickMatchFromDealToSummarySavesTheResult()
	{
		NewProfile("Ann");
		// easy cards only, so one win stays below level 2 and its notice is the standard game's
		UserAccountManager.loggedUserA.playerCardsArray1080.InsertRange(0, Enumerable.Range(0, 40).Select(i => 1001001 + 10000 * (i % 18 + 1) + i % 20));
		BotsAlways(2);
		ChooseMode("QuickGame");
		Assert.Equal(2, Engine.ActiveScene);
		// A new profile's first quick-match opponent is the bot Ada.
		Assert.Equal("Ada", UserAccountManager.loggedUserB.nickname);
		// Stops on the summary's first page so its texts can be read before PlayMatch clicks
		// through to the menu.
		PlayUntil(() => Screen().Contains("SummaryNext"));
		string summary = Screen();
		Assert.Contains("sessionPoints: " + Game.playerA.gameSession.currentSessionStatistics.sessionPoints, summary);
		// Wins are shown padded to three digits.
		Assert.Contains("wins: 001", summary);
		Assert.Contains("unlockableText: standard game", summary);
		Assert.Contains("title: average student", summary);
		// At least one summary star must be lit.
		Assert.Contains(Game.gameSummaryController.stars, star => star.GetComponent<Animator>().GetInteger("StarOn") == 1);
		Assert.True(Game.gameSummaryController.xpSlider.value > 0);
		PlayMatch();
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Empty(Engine.Exceptions);
		UserAccountManager saved = new UserAccountManager();
		saved.LoadRealLocalUserProfiles();
		UserAccount ann = saved.realLocalUsers.Single();
		Assert.Equal(1, ann.gameSession.overallStatistics.gamesPlayed);
		Assert.Equal(1, ann.quickgamesPlayed);
		Assert.True(ann.gameSession.overallStatistics.xpPoints > 0);
		Assert.True(ann.gameSession.overallStatistics.totalStars > 0);
		UserAccountManager bots = new UserAccountManager();
		bots.LoadFakeLocalUserProfiles();
		// The opponent's game is saved to its bot file as well.
		Assert.Equal(1, bots.fakeLocalUsers.Single(b => b.nickname == "Ada").gameSession.overallStatistics.gamesPlayed);
	}
}

public class BonusTests : GameTest
{
	/// <summary>
	/// Player A's card choice is open once animationState reaches 4 during CardOrBonusSelection.
	/// The tests wait for this before tapping or dragging onto a card.
	/// </summary>
	static bool PlayerChoosesCard()
	{
		return Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.CardOrBonusSelection && Game.animationState == 4;
	}

	static bool PlayerAnswers()
	{
		return Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.QuizBonusOrAnswerSelection && Screen().Contains("Answer0");
	}

	/// <summary>
	/// Includes inactive children, so a bonus is found even while its object is not active.
	/// </summary>
	static int Held(BonusType type)
	{
		return Game.playerABonuses.GetComponentsInChildren<BonusController>(true).Single(b => b.type == type).count;
	}

	[Fact]
	public void TwoCardsOfAColourOrThreeOfOneGiveABonus()
	{
		// The first six codes are dealt, three to each player. The bonus round that follows must
		// leave player A holding one DoubleTime.
		StartWithCards(1011001, 1021001, 1131001, 1041001, 1071001, 1101001);
		// The first wait stops at the bonus round or, if none comes, at the card choice. The
		// second wait lets the bonus round finish.
		PlayUntil(() => Game.currentGameState == GameState.ReceiveBonus || PlayerChoosesCard());
		PlayUntil(() => Game.currentGameState != GameState.ReceiveBonus);
		Assert.Equal(1, Held(BonusType.DoubleTime));
		PlayUntil(PlayerChoosesCard);
		// Each slot of sessionLogic.cards must be the scene object named CardA0, CardA1 and
		// CardA2, in that order.
		for (int slot = 0; slot < 3; slot++)
			Assert.Same(Game.playerA.gameSession.sessionLogic.cards[slot], Object.FindObjectsOfType<CardController>().Single(c => c.name == "CardA" + slot).gameObject);
		// Tapping the third card records slot 2 as the chosen card.
		Host.Do("tap CardA2");
		Assert.Equal(2, Game.playerA.gameSession.sessionLogic.chosenCard);
		// Destroying the first card and then running findBonuses must leave three live cards
		// again. The short wait lets Unity complete the destroy first.
		Object.Destroy(Game.playerA.gameSession.sessionLogic.cards[0]);
		Host.Do("wait 0.05");
		GameMechanics.findBonuses(PlayerSide.PlayerA, Game.players);
		Assert.Equal(3, Game.playerA.gameSession.sessionLogic.cards.Count(card => card != null));

		// A second match in the same test replaces the first. With one Luck granted beforehand,
		// the bonus round must still leave one Luck and add 50 extra merge points to the current
		// card subsession.
		StartWithCards(1161001, 1171001, 1181001, 1041001, 1071001, 1101001);
		Game.addBonus(BonusType.Luck);
		PlayUntil(() => Game.currentGameState == GameState.ReceiveBonus || PlayerChoosesCard());
		PlayUntil(() => Game.currentGameState != GameState.ReceiveBonus);
		Assert.Equal(1, Held(BonusType.Luck));
		Assert.Equal(50, Game.playerA.gameSession.currentSessionStatistics.currentCardSubsession.extraMergePoints);
	}

	[Fact]
	public void CardBonusesChangePeekChooseCategoryAndLuck()
	{
		// Four bonuses are granted before the first choice, so each can be dragged onto a card in
		// turn.
		StartWithCards(1011001, 1041001, 1071001, 1101001, 1131001, 1161001);
		foreach (BonusType type in new[] { BonusType.ChangeCard, BonusType.SneakPeek, BonusType.ChooseCategory, BonusType.Luck }) Game.addBonus(type);
		PlayUntil(PlayerChoosesCard);
		int before = Game.playerA.gameSession.sessionLogic.cards[0].GetComponent<CardController>().questionCode;
		// Dragging ChangeCard onto CardA0 enters CardBonusExchangeCard. When the choice reopens,
		// the old code is gone from the hand and the bonus is used up.
		Host.Do("drag ChangeCardBonus CardA0");
		Assert.Equal(GameState.CardBonusExchangeCard, Game.currentGameState);
		PlayUntil(PlayerChoosesCard);
		Assert.DoesNotContain(Game.playerA.gameSession.sessionLogic.cards, c => c.GetComponent<CardController>().questionCode == before);
		Assert.Equal(0, Held(BonusType.ChangeCard));

		Host.Do("drag SneakPeekBonus CardA1");
		// The sneak-peek state may already have passed when this check runs, so either the
		// previous or the current state is accepted.
		Assert.Equal(GameState.CardBonusSneakPeek, Game.previousGameState == GameState.CardBonusSneakPeek ? Game.previousGameState : Game.currentGameState);
		PlayUntil(PlayerChoosesCard);

		Host.Do("drag ChooseCategoryBonus CardA2");
		// The message carries the state, animation step, bonus count and screen for diagnosis when
		// the popup is missing.
		Assert.True(Game.popUpChooseCategory.activeSelf, Game.currentGameState + " " + Game.animationState + " " + Held(BonusType.ChooseCategory) + Screen());
		// The first category offered is read from the screen before Category0 is clicked. A card
		// with that category text must then be in the hand.
		string category = Screen().Split('\n').First(l => l.StartsWith("CategoryName")).Substring("CategoryName: ".Length);
		Host.Do("click Category0");
		PlayUntil(PlayerChoosesCard);
		Assert.Contains(Game.playerA.gameSession.sessionLogic.cards, c => c.GetComponent<CardController>().cardCategory.GetComponent<Text>().text == category);

		int correct = Game.playerA.gameSession.currentSessionStatistics.correctAnswers;
		// Luck on a card counts as a correct answer, so the counter rises by one by the time the
		// card passes to the opponent.
		Host.Do("drag LuckBonus CardA0");
		PlayUntil(() => Game.currentGameState == GameState.CardPassToOpponent);
		Assert.Equal(correct + 1, Game.playerA.gameSession.currentSessionStatistics.correctAnswers);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void QuizBonusesHalveDoubleTimeAndAllowASecondTry()
	{
		StartWithCards(1011001, 1041001, 1071001, 1101001, 1131001, 1161001);
		foreach (BonusType type in new[] { BonusType.FiftyFifty, BonusType.DoubleTime, BonusType.ChooseAgain }) Game.addBonus(type);
		PlayUntil(PlayerAnswers);
		string card = Object.FindObjectsOfType<CardController>().First(c => c.cardQA.activeInHierarchy).name;
		// FiftyFifty must leave two enabled answer buttons visible out of four.
		Host.Do("drag FiftyFiftyBonus " + card);
		Assert.Equal(2, Object.FindObjectsOfType<Button>().Count(b => b.name.StartsWith("Answer") && b.enabled && Host.OnScreen(b.gameObject)));
		float left = Kit.Find(card).GetComponentInChildren<SliderTimer>().currentTimer;
		Host.Do("drag DoubleTimeBonus " + card);
		// DoubleTime doubles the time left. The range allows up to two seconds lost between the
		// reading and the drag, so 12 seconds left gives 22 to 24.
		Assert.InRange(Kit.Find(card).GetComponentInChildren<SliderTimer>().currentTimer, 2 * left - 2, 2 * left);
		// With ChooseAgain a wrong answer keeps the state at answer selection. The right answer
		// can then still be picked and is recorded as correct.
		Host.Do("drag ChooseAgainBonus " + card);
		Host.Do("click " + Answer(false));
		Assert.Equal(GameState.QuizBonusOrAnswerSelection, Game.currentGameState);
		Host.Do("click " + Answer(true));
		PlayUntil(() => Game.currentGameState == GameState.AnswerSelected);
		Assert.True(Game.playerA.gameSession.sessionLogic.isAnswerCorrect);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TappingABonusOrHoldingTheDifficultyShowsItsCaption()
	{
		// No fixed codes are dealt, since only the granted SneakPeek matters.
		StartWithCards();
		Game.addBonus(BonusType.SneakPeek);
		PlayUntil(PlayerChoosesCard);
		Host.Do("tap SneakPeekBonus");
		// Tapping a bonus shows exactly one Caption line, which must disappear within five
		// seconds. Tapping the difficulty must then show a different caption.
		string bonus = Screen().Split('\n').Single(l => l.StartsWith("Caption: "));
		Host.Do("wait 5");
		Assert.DoesNotContain("Caption: ", Screen());
		Host.Do("tap Difficulty");
		Assert.NotEqual(bonus, Screen().Split('\n').Single(l => l.StartsWith("Caption: ")));
	}
}

public class ModeTests : GameTest
{
	/// <summary>
	/// Counts the bonus kinds with a positive count, not the total number of bonuses held.
	/// </summary>
	static int HeldBonuses()
	{
		return Game.playerABonuses.GetComponentsInChildren<BonusController>(true).Count(b => b.count > 0);
	}

	[Fact]
	public void BonusOfferAddsOneBonusForAWatchedVideoAndNoneWhenDeclined()
	{
		StartWithCards(1011001, 1041001, 1071001, 1101001, 1131001, 1161001);
		Game.addBonus(BonusType.ChangeCard);
		PlayUntil(() => Screen().Contains("BonusYes"));
		// The granted ChangeCard plus the video's bonus make two held kinds, with ChangeCard still
		// at one, so the video adds one bonus of another kind.
		Host.Do("click BonusYes");
		PlayUntil(() => Game.currentGameState == GameState.CardOrBonusSelection);
		Assert.Equal(2, HeldBonuses());
		Assert.Equal(1, Game.playerABonuses.GetComponentsInChildren<BonusController>(true).Single(b => b.type == BonusType.ChangeCard).count);

		StartWithCards(1011001, 1041001, 1071001, 1101001, 1131001, 1161001);
		PlayUntil(() => Screen().Contains("BonusNo"));
		// Declining the offer must leave no bonuses at all.
		Host.Do("click BonusNo");
		PlayUntil(() => Game.currentGameState == GameState.CardOrBonusSelection);
		Assert.Equal(0, HeldBonuses());
	}

	[Fact]
	public void SurvivalGoesOnAfterAWinAndKeepsTheRecordAfterALoss()
	{
		NewProfile("Ann");
		UserAccountManager.loggedUserA.gameSession.overallStatistics.xpLevel = 2;
		// The menu is re-initialised after the statistics change, so it reflects level 2 before
		// survival is chosen.
		MainMenuController.instance.Initialize();
		BotsAlways(2);
		ChooseMode("SurvivalGame");
		UserAccount first = UserAccountManager.loggedUserB;
		GameStatesManager firstGame = Game;
		// A win against a wrong-answering bot starts a new game with a different opponent and
		// raises survivalCounter to 1.
		PlayUntil(() => Game != firstGame && Game.currentGameState == GameState.CardOrBonusSelection);
		Assert.Equal(2, Engine.ActiveScene);
		Assert.NotEqual(first, UserAccountManager.loggedUserB);
		Assert.Equal(1, UserAccountManager.loggedUserA.gameSession.overallStatistics.survivalCounter);
		// Bots now always answer right while player A answers wrong, so the run ends. The record
		// of one win and the game-over flag must be on disk.
		BotsAlways(0);
		PlayUntil(() => Screen().Contains("survivalStatement: Not bad"), answerRight: false);
		UserAccount saved = new UserAccountManager().Tap(m => m.LoadRealLocalUserProfiles()).realLocalUsers.Single();
		Assert.Equal(1, saved.gameSession.overallStatistics.survivalRecord);
		Assert.True(saved.gameSession.overallStatistics.survivalGameOver);
	}

	[Fact]
	public void StandardMatchAgainstTheChosenOpponentReturnsToItsScreen()
	{
		NewProfile("Ann");
		UserAccountManager.loggedUserA.gameSession.overallStatistics.wins = 1;
		MainMenuController.instance.Initialize();
		ChooseMode("StandardGame");
		Host.Do("click Opponent4");
		// The opponent is read from the button's controller and must become loggedUserB.
		UserAccount chosen = Kit.Find("Opponent4").GetComponent<StandardGameButtonController>().user;
		Host.Do("click StandardPlay");
		Assert.Equal(2, Engine.ActiveScene);
		Assert.Same(chosen, UserAccountManager.loggedUserB);
		PlayMatch();
		Assert.Equal(1, Engine.ActiveScene);
		// After the match the menu comes back to the standard-game screen rather than the main
		// one.
		Assert.Contains("StandardPlay", Screen());
	}

	[Fact]
	public void RankingWinMovesThePlayerUpARungAndALeague()
	{
		NewProfile("Ann");
		// Five wins, rank 7 and league 2 are set. The ranking opponent offered is the rank just
		// above, 6.
		UserAccountManager.loggedUserA.gameSession.overallStatistics.wins = 5;
		UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank = 7;
		UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.league = 2;
		MainMenuController.instance.Initialize();
		BotsAlways(2);
		ChooseMode("RankingGame");
		Host.Do("wait 1");
		Host.Do("click RankingPlay");
		Host.Do("wait 1");
		Assert.Equal(2, Engine.ActiveScene);
		Assert.Equal(6, UserAccountManager.loggedUserB.gameSession.rankingGameStatistics.rank);
		PlayMatch();
		Assert.Equal(1, Engine.ActiveScene);
		// Winning takes the opponent's rank, 7 → 6. Rung5 is set to state 2, and after three
		// seconds the league text reads league 1.
		Assert.Equal(6, UserAccountManager.loggedUserA.gameSession.rankingGameStatistics.rank);
		Assert.Equal(2, Kit.Find("Rung5").GetComponent<Animator>().GetInteger("RankState"));
		Host.Do("wait 3");
		Assert.Contains("League: league 1", Screen());
		Assert.Contains("RankingPlay", Screen());
	}

	[Fact]
	public void PauseMenuSavesVolumesResumesAndExits()
	{
		NewProfile("Ann");
		ChooseMode("QuickGame");
		PlayUntil(() => Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.CardOrBonusSelection && Game.animationState == 4);
		Host.Do("key Escape");
		// Escape deactivates the game object while the pause menu shows, and Resume reactivates
		// it.
		Assert.False(Game.gameObject.activeSelf);
		Assert.Contains("Resume", Screen());
		Host.Do("type PauseEffectsVolume -20");
		Host.Do("click Resume");
		Assert.True(Game.gameObject.activeSelf);
		// The pause menu's effects volume is saved to the profile at once, before any exit.
		Assert.Equal(-20f, new UserAccountManager().Tap(m => m.LoadRealLocalUserProfiles()).realLocalUsers.Single().volume);
		Host.Do("key Escape");
		Host.Do("click ExitGame");
		Host.Do("wait 1");
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Contains("buttonProfile: Ann", Screen());
		// Exiting mid-match writes the nickname's list file: "Ann" gives AnnsList.dalsarel, as
		// "Seen" gave SeensList.dalsarel.
		Assert.True(UserAccount.myFileExist("AnnsList.dalsarel"));
		Assert.Empty(Engine.Exceptions);
	}
}
