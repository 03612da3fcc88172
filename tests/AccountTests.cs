/*
 * Round-trips player and bot profiles through UserAccountManager's save and load. It also
 * exercises UserAccount's 1080-card deck (peek, draw, refill, removal of seen cards) and
 * avatar-colour unlocks, and checks that the question banks hold every deck code in both
 * languages. Each test runs on EngineTest's fresh engine with its own temporary save folder.
 * Saving and loading use separate manager instances, so every assertion reads what came back from
 * disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class AccountTests : EngineTest
{
	/// <summary>
	/// Builds a bot with one category in each of its three lists. The test expects the third list
	/// back as subcategoriesGood, so the argument order matters.
	/// </summary>
	static Bot MakeBot(string name)
	{
		return new Bot(name, "hard", new List<CategoryType> { CategoryType.Komiksy }, new List<CategoryType> { CategoryType.Muzyka }, new List<CategoryType> { CategoryType.Historia }, ColorType.Green, 2);
	}

	[Fact]
	public void ProfileKeepsEverythingThroughSaveAndLoad()
	{
		// The trailing 1 and 3 are read back below as gender and avatarColorIndex.
		UserAccount user = new UserAccount("Zoe_1", PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, 1, 2, 3);
		user.logged = true;
		user.currentLanguage = LanguageSwitcher.TextLanguage.POLISH;
		user.volume = -12f;
		// Only xpPoints is set, yet the reload expects xpLevel 1 alongside these 7300 points, so
		// changing how levels follow from points will fail this test.
		user.gameSession.overallStatistics.xpPoints = 7300;
		user.gameSession.overallStatistics.analisysTable[1].goodAnswers[2] = 4;
		user.gameSession.overallStatistics.cardColorCorrectAnswers[ColorType.Red] = 7;
		user.gameSession.overallStatistics.unlockables["Card_2"].unlock();
		UserAccountManager manager = new UserAccountManager();
		manager.realLocalUsers.Add(user);
		manager.SaveRealLocalUserProfiles();
		// Each real profile is expected in its own users/<nickname>/data.xml under the save
		// folder.
		Assert.True(File.Exists(Path.Combine(SaveDir, "users", "Zoe_1", "data.xml")));

		UserAccountManager loaded = new UserAccountManager();
		loaded.LoadRealLocalUserProfiles();
		UserAccount back = Assert.Single(loaded.realLocalUsers);
		Assert.Equal("Zoe_1", back.nickname);
		Assert.Equal(1, back.gender);
		Assert.Equal(3, back.avatarColorIndex);
		Assert.True(back.logged);
		// This flag is never set here, so the check is that its default of true survives the round
		// trip.
		Assert.True(back.startVideoAdForBonusReward);
		Assert.Equal(LanguageSwitcher.TextLanguage.POLISH, back.currentLanguage);
		Assert.Equal(-12f, back.volume);
		Assert.Equal(7300, back.gameSession.overallStatistics.xpPoints);
		Assert.Equal(1, back.gameSession.overallStatistics.xpLevel);
		// Rank 51 is never set either, so it is the rank a fresh profile reloads with.
		Assert.Equal(51, back.gameSession.rankingGameStatistics.rank);
		// Only cell 2 of row 1 was set, so the expected nine-element row also checks that the
		// other cells reload as zeros and that the row keeps its length.
		Assert.Equal(new[] { 0, 0, 4, 0, 0, 0, 0, 0, 0 }, back.gameSession.overallStatistics.analisysTable[1].goodAnswers);
		Assert.Equal(7, back.gameSession.overallStatistics.cardColorCorrectAnswers[ColorType.Red]);
		Assert.True(back.gameSession.overallStatistics.unlockables["Card_2"].unlocked);
		Assert.True(back.gameSession.overallStatistics.unlockables["Card_2"].notify);
		Assert.False(back.gameSession.overallStatistics.unlockables["Card_3"].unlocked);
		// The whole table of 16 + 6 entries must reload, not only the one that was unlocked.
		Assert.Equal(16 + 6, back.gameSession.overallStatistics.unlockables.Count);
		// The remaining deck order is saved too, so a reloaded player goes on with the same card
		// sequence.
		Assert.Equal(user.playerCardsArray1080, back.playerCardsArray1080);
	}

	[Fact]
	public void BotAccountLoadsBackFromItsFile()
	{
		UserAccountManager manager = new UserAccountManager();
		// The slash in the nickname checks that a bot's file is still written and found when the
		// name is not a plain file name.
		manager.fakeLocalUsers.Add(new UserAccount(MakeBot("Robo/1")));
		manager.SaveFakeLocalUserProfiles();
		UserAccountManager loaded = new UserAccountManager();
		loaded.LoadFakeLocalUserProfiles();
		UserAccount bot = Assert.Single(loaded.fakeLocalUsers);
		Assert.Equal("Robo/1", bot.nickname);
		Assert.Equal(PlayerType.AUTOMATIC_LOCAL, bot.playerType);
		Assert.Equal("hard", bot.bot.difficulty);
		Assert.Equal(new[] { CategoryType.Historia }, bot.bot.subcategoriesGood);
		// Indexing Blue must not throw, so a loaded bot's colour table keeps an entry even for
		// colours it never answered.
		Assert.Equal(0, bot.gameSession.overallStatistics.cardColorCorrectAnswers[ColorType.Blue]);
	}

	[Fact]
	public void DeckIsDrawnPeekedAndDealtAnewWhenEmpty()
	{
		UserAccount user = new UserAccount("Deck", PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, 0, 0, 0);
		Assert.Equal(1080, user.playerCardsArray1080.Count);
		int second = user.playerCardsArray1080[1];
		// sneakPeekQuestionCodeAt reads a position without removing it. getNewQuestionCodeAt
		// returns the same code and removes it, taking the deck from 1080 to 1079.
		Assert.Equal(second, user.sneakPeekQuestionCodeAt(1));
		Assert.Equal(1080, user.playerCardsArray1080.Count);
		Assert.Equal(second, user.getNewQuestionCodeAt(1));
		Assert.Equal(1079, user.playerCardsArray1080.Count);
		Assert.DoesNotContain(second, user.playerCardsArray1080);
		// Drawing from an empty deck deals a fresh 1080 codes and then takes one, leaving 1079.
		user.playerCardsArray1080.Clear();
		user.getNewQuestionCodeAt(0);
		Assert.Equal(1079, user.playerCardsArray1080.Count);
		List<int> many = Enumerable.Range(0, 300).ToList();
		// Shuffle runs on a background thread with a ten-second join, so a hang fails the test
		// instead of blocking the run. Sorting the result must give back 0 to 299, which shows the
		// shuffle only reorders.
		System.Threading.Thread shuffle = new System.Threading.Thread(() => QAContainer.Shuffle(many)) { IsBackground = true };
		shuffle.Start();
		Assert.True(shuffle.Join(10000));
		Assert.Equal(Enumerable.Range(0, 300), many.OrderBy(x => x));
	}

	[Fact]
	public void SeenCardsAreSavedLoadedAndTakenOutOfTheDeck()
	{
		UserAccount user = new UserAccount("Seen", PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, 0, 0, 0);
		int a = user.playerCardsArray1080[0], b = user.playerCardsArray1080[5];
		user.onCardSeen(a);
		user.onCardSeen(b);
		// The seen file is checked only after onEndSession, which persists the codes recorded by
		// onCardSeen.
		user.onEndSession();
		Assert.True(UserAccount.myFileExist("SeensList.dalsarel"));

		UserAccount again = new UserAccount("Seen", PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, 0, 0, 0);
		// The file name is set by hand before loading. applySeenTo1080List then removes each
		// listed code from the new deck: 1080 − 2 = 1078.
		again.seenListFileName = "SeensList.dalsarel";
		again.loadSeenCodesList();
		again.applySeenTo1080List();
		Assert.Equal(1078, again.playerCardsArray1080.Count);
		Assert.DoesNotContain(a, again.playerCardsArray1080);
		Assert.DoesNotContain(b, again.playerCardsArray1080);
	}

	[Fact]
	public void AvatarColourUnlocksAtTenCardsOfThatColour()
	{
		UserAccount user = new UserAccount("Colour", PlayerSide.PlayerA, PlayerType.MANUAL_LOCAL, 0, 0, 0);
		// Nine correct yellow cards leave the colour locked. The tenth unlocks it and raises
		// notify.
		user.gameSession.overallStatistics.cardColorCorrectAnswers[ColorType.Yellow] = 9;
		user.unlockAvatarColor(ColorType.Yellow);
		Assert.False(user.gameSession.overallStatistics.unlockables["Yellow"].unlocked);
		user.gameSession.overallStatistics.cardColorCorrectAnswers[ColorType.Yellow] = 10;
		user.unlockAvatarColor(ColorType.Yellow);
		Assert.True(user.gameSession.overallStatistics.unlockables["Yellow"].notify);
		// Clearing notifications drops notify but keeps unlocked.
		user.clearUnlockablesNotifications();
		Assert.True(user.gameSession.overallStatistics.unlockables["Yellow"].unlocked);
		Assert.False(user.gameSession.overallStatistics.unlockables["Yellow"].notify);
	}
}

public class DataTests : EngineTest
{
	[Fact]
	public void QuestionBanksHoldBothLanguagesOfEveryDeckCode()
	{
		// questionMap is static, so it is emptied before QAReader fills it. Otherwise entries left
		// by an earlier test would count toward 2160.
		QAContainer.questionMap = new Dictionary<int, QAContainer>();
		new QAReader();
		// 2160 = 1080 deck codes × 2 languages; the Polish copy of a code sits at code + 1000000.
		Assert.Equal(2160, QAContainer.questionMap.Count);
		List<int> deck = new CardSequenceGenerator().generateNewSequence();
		Assert.Equal(1080, deck.Distinct().Count());
		foreach (int code in deck)
		{
			QAContainer english = QAContainer.questionMap[code], polish = QAContainer.questionMap[code + 1000000];
			// For 1041001: 1041001 / 10000 % 100 = 4 is the category, which maps to CategoryType
			// index 3, and 1041001 / 1000 % 10 = 1 is the difficulty.
			int category = code / 10000 % 100, difficulty = code / 1000 % 10;
			Assert.Equal((CategoryType)(category - 1), english.getCategory());
			Assert.Equal(difficulty, polish.getDifficulty());
			// Each English question text must contain its category's enum description.
			Assert.Contains(QAContainer.GetEnumDescription(english.getCategory()), english.getQuestion());
		}
	}
}
