using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : EngineTest
{
	/// <summary>
	/// Plays the player's part as a person does through the example's actions: picks a card,
	/// confirms it, answers (right when asked), goes on, until the menu is back.
	/// </summary>
	protected static void PlayMatch(bool answerRight = true, int maxActions = 400)
	{
		for (int i = 0; i < maxActions && Engine.ActiveScene == 2; i++)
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

	static string Answer(bool right)
	{
		GameObject card = Object.FindObjectsOfType<CardController>().First(c => c.cardQA.activeInHierarchy).gameObject;
		Button answer = card.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text.StartsWith("Right") || b.GetComponentInChildren<Text>().text.StartsWith("Dobra") ? right : !right);
		return answer.name;
	}

	protected static void NewProfile(string name)
	{
		Launch();
		Host.Do("type NickName " + name);
		Host.Do("click NewProfileAccept");
	}

	[Fact]
	public void QuickMatchFromDealToSummarySavesTheResult()
	{
		NewProfile("Ann");
		Host.Do("click Play");
		Host.Do("click QuickGame");
		Host.Do("click QuickGameIntroOK");
		Host.Do("click QuickGame");
		Assert.Equal(2, Engine.ActiveScene);
		Assert.Equal("Ada", UserAccountManager.loggedUserB.nickname);
		PlayMatch();
		Assert.True(Engine.ActiveScene == 1, GameStatesManager.instance?.currentGameState + " " + GameStatesManager.instance?.subGameState + " " + GameStatesManager.instance?.animationState + " " + GameStatesManager.instance?.whosTurn + "\n" + Screen() + string.Join("\n", Engine.Exceptions));
		Assert.Empty(Engine.Exceptions);
		UserAccountManager saved = new UserAccountManager();
		saved.LoadRealLocalUserProfiles();
		UserAccount ann = saved.realLocalUsers.Single();
		Assert.Equal(1, ann.gameSession.overallStatistics.gamesPlayed);
		Assert.Equal(1, ann.quickgamesPlayed);
		Assert.True(ann.gameSession.overallStatistics.xpPoints > 0);
	}
}
