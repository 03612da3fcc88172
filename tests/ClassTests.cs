/*
 * Covers smaller game classes through direct use and short played matches: the answer clock,
 * settings kept in profiles, the standard-game opponent list, camera shake after a wrong answer,
 * XML serialization of MyDictionary1 and the default bot roster. MovementWatch is added to the
 * camera and records in LateUpdate whether the camera ever left its rest position, so a shake that
 * ends between two checks is not missed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissingClassTests : GameTest
{
	[Fact]
	public void AnswerClockDoublesAndRunsOutIntoTimerEnd()
	{
		// A fresh clock counts down from 20. Five seconds leave about 15, and doubleTimer doubles
		// what is left to about 30.
		SliderTimer clock = Make<Slider>("AnswerTimer").gameObject.AddComponent<SliderTimer>();
		clock.reset();
		Engine.RunFor(5f);
		Assert.InRange(clock.currentTimer, 14.9f, 15.1f);
		clock.doubleTimer();
		Assert.InRange(clock.currentTimer, 29.9f, 30.1f);

		NewProfile("Tim");
		ChooseMode("QuickGame");
		PlayUntil(() => Game.whosTurn == PlayerSide.PlayerA && Game.currentGameState == GameState.QuizBonusOrAnswerSelection && Screen().Contains("Answer0"));
		// Waiting 21 seconds outlasts the 20-second clock, so the turn ends by timeout.
		Host.Do("wait 21");
		Assert.True(Game.playerA.gameSession.sessionLogic.isOutOfTime);
		Assert.Contains("Comment: time is up!", Screen());
	}

	[Fact]
	public void SettingsKeepLanguageAndVolumesInTheProfile()
	{
		NewProfile("Sam");
		Host.Do("click Options");
		Host.Do("click Polish");
		Host.Do("type EffectsVolume -12");
		Host.Do("type SpeechVolume -30");
		Assert.Contains("LanguageLabel: Język", Screen());
		Host.Do("click SettingsBack");
		Host.Do("click ProfileButton");
		Host.Do("click NewProfileButton");
		Host.Do("type NickName Bob");
		Host.Do("click NewProfileAccept");
		Host.Do("click Options");
		Host.Do("type EffectsVolume -5");
		Host.Do("click SettingsBack");
		Host.Do("click ProfileButton");
		Host.Do("click Sam");
		Host.Do("click Login");
		// Relaunching reads the profiles back from disk, so the checks that follow see only what
		// was saved.
		Launch();
		Assert.Equal(LanguageSwitcher.TextLanguage.POLISH, UserAccountManager.loggedUserA.currentLanguage);
		// Values come as Sam's effects and speech volumes, then Bob's. Bob's later effects setting
		// of −5 must not leak into Sam's −12.
		Assert.Equal(new[] { -12f, -80f, -5f, 0f }, PlayerManager.instance.userAccountManager.realLocalUsers.SelectMany(u => new[] { u.volume, u.volumeSpeech }));
		Host.Do("click Options");
		Assert.Equal(-12f, Kit.Find("EffectsVolume").GetComponent<Slider>().value);
		Assert.Equal(-30f, Kit.Find("SpeechVolume").GetComponent<Slider>().value);
		Assert.Contains("Polish(on)", Screen());
	}

	[Fact]
	public void StandardScreenOffersTwoBotsOfEachDifficulty()
	{
		NewProfile("Sue");
		// One recorded win is set so that the profile can open the standard game.
		UserAccountManager.loggedUserA.gameSession.overallStatistics.wins = 1;
		ChooseMode("StandardGame");
		GameObject[] buttons = StandardGameScreenController.instance.profileButtons;
		List<UserAccount> bots = buttons.Select(b => b.GetComponent<StandardGameButtonController>().user).ToList();
		Assert.Equal(6, bots.Distinct().Count());
		// Six distinct bots, two each of easy, medium and hard.
		foreach (string difficulty in new[] { "easy", "medium", "hard" }) Assert.Equal(2, bots.Count(b => b.bot.difficulty == difficulty));
		Assert.Equal(bots[3].nickname, buttons[3].GetComponent<StandardGameButtonController>().nickname.text);
	}

	[Fact]
	public void AWrongAnswerShakesTheCameraAndItEndsWhereItStarted()
	{
		NewProfile("Ann");
		ChooseMode("QuickGame");
		GameObject camera = Kit.Find("Main Camera");
		MovementWatch watch = camera.AddComponent<MovementWatch>();
		PlayUntil(() => Game.playerA.gameSession.currentSessionStatistics.correctAnswers == 2);
		Assert.False(watch.moved);
		// Two correct answers leave the camera still. A wrong answer afterwards must move it.
		PlayUntil(() => watch.moved, answerRight: false);
		Assert.True(watch.moved);
		// After 1.5 seconds the shake is over and the camera is back at (0, 0, −10) with no
		// rotation.
		Host.Do("wait 1.5");
		Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
		Assert.Equal(Vector3.zero, camera.transform.eulerAngles);
	}

	class MovementWatch : MonoBehaviour
	{
		public bool moved;

		/// <summary>
		/// ORs in each frame's result, so a single moved frame keeps moved true.
		/// </summary>
		void LateUpdate() { moved |= transform.position != new Vector3(0, 0, -10); }
	}

	[Fact]
	public void SerializableDictionarySurvivesXmlSerializer()
	{
		// Two entries go through XmlSerializer and back. Both sides are sorted by key before
		// comparing, since only the contents are checked.
		MyDictionary1 scores = new MyDictionary1 { { "a", 1 }, { "b", 2 } };
		XmlSerializer serializer = new XmlSerializer(typeof(MyDictionary1));
		StringWriter text = new StringWriter();
		serializer.Serialize(text, scores);
		MyDictionary1 back = (MyDictionary1)serializer.Deserialize(new StringReader(text.ToString()));
		Assert.Equal(scores.OrderBy(p => p.Key), back.OrderBy(p => p.Key));
	}

	[Fact]
	public void DefaultBotsLoadRankedByXp()
	{
		Launch();
		List<UserAccount> bots = PlayerManager.instance.userAccountManager.fakeLocalUsers;
		// Fifty default bots hold ranks 1 to 50, each rank with strictly more xp than the next,
		// split 16 easy, 17 medium and 17 hard.
		Assert.Equal(50, bots.Count);
		Assert.Equal(Enumerable.Range(1, 50), bots.OrderBy(b => b.gameSession.rankingGameStatistics.rank).Select(b => b.gameSession.rankingGameStatistics.rank));
		List<UserAccount> byRank = bots.OrderBy(b => b.gameSession.rankingGameStatistics.rank).ToList();
		for (int i = 1; i < 50; i++) Assert.True(byRank[i - 1].gameSession.overallStatistics.xpPoints > byRank[i].gameSession.overallStatistics.xpPoints);
		Assert.Equal(new[] { 16, 17, 17 }, new[] { "easy", "medium", "hard" }.Select(d => bots.Count(b => b.bot.difficulty == d)));
		string average = LanguageSwitcher.instance.translationDictionary["average"].getTranslation(LanguageSwitcher.currentLang);
		// Bots with no games played carry the translated "average" title prefix.
		Assert.All(bots.Where(b => b.gameSession.overallStatistics.gamesPlayed == 0), b => Assert.Equal(average, b.gameSession.overallStatistics.titleprefix));
	}
}
