using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	[Fact]
	public void QuickMatchFromDealToSummarySavesTheResult()
	{
		NewProfile("Ann");
		ChooseMode("QuickGame");
		Assert.Equal(2, Engine.ActiveScene);
		Assert.Equal("Ada", UserAccountManager.loggedUserB.nickname);
		PlayMatch();
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Empty(Engine.Exceptions);
		UserAccountManager saved = new UserAccountManager();
		saved.LoadRealLocalUserProfiles();
		UserAccount ann = saved.realLocalUsers.Single();
		Assert.Equal(1, ann.gameSession.overallStatistics.gamesPlayed);
		Assert.Equal(1, ann.quickgamesPlayed);
		Assert.True(ann.gameSession.overallStatistics.xpPoints > 0);
	}
}
