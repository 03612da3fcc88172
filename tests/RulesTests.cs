/*
 * Unit tests for game rules below the menu: how question codes and texts are parsed, how bots pick
 * cards and answer, how training sessions are counted, how tutorial pages turn, and how Escape
 * reaches the back button on top. The classes derived from EngineTest build components with Make
 * and run frames through Engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestionCodeTests
{
	[Fact]
	public void CodeDecodesToCategoryDifficultyAndColour()
	{
		// The code number alone sets the category, difficulty, colour and question number. These
		// cases fix the expected results for each code.
		QAContainer science = new QAContainer(1072015, "q", new[] { "a", "b", "c", "d" });
		Assert.Equal(CategoryType.Nauki_scisle, science.getCategory());
		Assert.Equal(2, science.getDifficulty());
		Assert.Equal(ColorType.Orange, science.getEnumColor());
		Assert.Equal(1, science.getQuestionNumber());

		QAContainer religion = new QAContainer(2183020, "q", new[] { "a", "b", "c", "d" });
		Assert.Equal(CategoryType.Religia_i_wierzenia, religion.getCategory());
		Assert.Equal(3, religion.getDifficulty());
		Assert.Equal(ColorType.Purple, religion.getEnumColor());
		Assert.Equal(2, religion.getQuestionNumber());
		Assert.Equal(ColorType.Blue, new QAContainer(1011001, "q", new[] { "a", "b", "c", "d" }).getEnumColor());
		Assert.Equal(ColorType.Red, new QAContainer(1151001, "q", new[] { "a", "b", "c", "d" }).getEnumColor());
	}

	[Fact]
	public void BarBreaksLinesAndFirstAnswerIsCorrect()
	{
		// A '|' becomes a newline in the question and in the answers, and the answer passed first
		// is the one marked correct.
		QAContainer q = new QAContainer(1011001, "first|second", new[] { "right|answer", "wrong", "wrong2", "wrong3" });
		Assert.Equal("first\nsecond", q.getQuestion());
		Assert.Equal("right\nanswer", q.getAnswer(0).getAnswerContent());
		Assert.True(q.getAnswer(0).isAnswerCorrect());
		Assert.False(q.getAnswer(3).isAnswerCorrect());
	}
}

public class BotTests
{
	static Bot MakeBot()
	{
		return new Bot("bot", "easy", new List<CategoryType> { CategoryType.Komiksy }, new List<CategoryType> { CategoryType.Muzyka }, new List<CategoryType> { CategoryType.Historia }, ColorType.Red, 3);
	}

	[Fact]
	public void ChoosesGoodThenMediumThenAnyCard()
	{
		Bot bot = MakeBot();
		// With all three categories offered, Historia wins. Without it, Muzyka is chosen over
		// Komiksy, and in the last case index 0, Geografia, is chosen over Komiksy.
		Assert.Equal(2, bot.chooseCard(new[] { CategoryType.Komiksy, CategoryType.Muzyka, CategoryType.Historia }));
		Assert.Equal(1, bot.chooseCard(new[] { CategoryType.Komiksy, CategoryType.Muzyka, CategoryType.Geografia }));
		Assert.Equal(0, bot.chooseCard(new[] { CategoryType.Geografia, CategoryType.Komiksy }));
	}

	[Fact]
	public void AlwaysGoodAndAlwaysBadModes()
	{
		Bot bot = MakeBot();
		// Mode 0 makes every answer correct and mode 2 every answer wrong, 20 tries each. The
		// answering time then reads 16 and 8 for these two settings.
		bot.bestNormalOrWorst = 0;
		for (int i = 0; i < 20; i++) Assert.True(bot.answerQuestion(null, CategoryType.Komiksy, 3));
		Assert.Equal(16, bot.getAnsweringTime());
		bot.bestNormalOrWorst = 2;
		for (int i = 0; i < 20; i++) Assert.False(bot.answerQuestion(null, CategoryType.Historia, 1));
		Assert.Equal(8, bot.getAnsweringTime());
	}
}

public class TrainingCountTests : EngineTest
{
	[Fact]
	public void SessionsAreCountedPerBotAndOpponentDifficulty()
	{
		PlayerManager.instance = Make<PlayerManager>("PlayerManager");
		// debugTraining is set before any session is created. Only the sessions' constructors run,
		// and their counts show up in the training object made beforehand.
		PlayerManager.instance.debugTraining = true;
		UserTrainingSimulation training = new UserTrainingSimulation();
		new UserTrainingSimulation.TrainingSession(3, 20);
		new UserTrainingSimulation.TrainingSession(3, -2);
		// Both sessions count under 3. The 20 counts under 20, and the -2 counts under key 51. The
		// medium tally for 3 reaches 2, and the easy tally for 20 reaches 1.
		Assert.Equal(2, training.sessionCounter[3]);
		Assert.Equal(1, training.sessionCounter[20]);
		Assert.Equal(1, training.sessionCounter[51]);
		Assert.Equal(2, training.difficultyCounter[3].medium);
		Assert.Equal(1, training.difficultyCounter[20].easy);
	}
}

public class TutorialPagingTests : EngineTest
{
	[Fact]
	public void PagesWrapBothWaysInTheCurrentLanguage()
	{
		TutorialList list = Make<TutorialList>("Tutorial");
		list.helpPage = Make<Text>("page");
		list.helpTitle = Make<Text>("title");
		list.tutorialText = Make<Text>("text");
		list.helpPages = new[] { "1/3", "2/3", "3/3" };
		list.helpTitlesEnglish = new[] { "A", "B", "C" };
		list.helpTitlesPolish = new[] { "PA", "PB", "PC" };
		list.tutorialTextsEnglish = new[] { "a", "b", "c" };
		list.tutorialTextsPolish = new[] { "pa", "pb", "pc" };
		LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.ENGLISH;

		// From the last page, Up wraps to 1/3 and Down wraps back to 3/3. After the language
		// switch, Down reads page 2 from the Polish arrays, so the text is looked up again on
		// every page turn.
		list.TutorialOpenPage(2);
		list.TutorialUp();
		Assert.Equal("1/3", list.helpPage.text);
		Assert.Equal("A", list.helpTitle.text);
		list.TutorialDown();
		Assert.Equal("3/3", list.helpPage.text);
		LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.POLISH;
		list.TutorialDown();
		Assert.Equal("PB", list.helpTitle.text);
		Assert.Equal("pb", list.tutorialText.text);
	}
}

public class BackStackTests : EngineTest
{
	[Fact]
	public void EscapeClicksTheTopScreensBackButtonOnly()
	{
		List<string> clicked = new List<string>();
		Button settings = Make<Button>("SettingsBack");
		settings.onClick.AddPersistentListener(() => clicked.Add("settings"));
		settings.gameObject.AddComponent<BackButtonInvokerAndroid>();
		Button stats = Make<Button>("StatisticsBack");
		stats.onClick.AddPersistentListener(() => clicked.Add("stats"));
		stats.gameObject.AddComponent<BackButtonInvokerAndroid>();
		// Clear empties the list left by the components' setup, and RunFrame lets them start
		// before the screens are registered.
		BackButtonInvokerAndroid.currentScriptInstance.Clear();
		Engine.RunFrame();

		// Registering settings and then stats puts stats on top, so the first Escape clicks only
		// stats. Two frames give the key press time to be handled.
		settings.GetComponent<BackButtonInvokerAndroid>().setBackButtonInvoker();
		stats.GetComponent<BackButtonInvokerAndroid>().setBackButtonInvoker();
		Input.PressKey(KeyCode.Escape);
		Engine.RunFrames(2);
		Assert.Equal(new[] { "stats" }, clicked);

		// Clicking settings directly leaves the instance list empty, and the next Escape reaches
		// settings.
		settings.onClick.Invoke();
		Assert.Empty(BackButtonInvokerAndroid.currentScriptInstance);
		Input.PressKey(KeyCode.Escape);
		Engine.RunFrames(2);
		Assert.Equal(new[] { "stats", "settings" }, clicked);
	}
}
