using System.IO;
using System.Linq;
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
		int scheduled = training.simulations.Count;
		Assert.True(scheduled > 50);
		Assert.Equal(PlayerType.AUTOMATIC_LOCAL, UserAccountManager.loggedUserA.playerType);
		ChooseMode("QuickGame");
		UserAccount a = UserAccountManager.loggedUserA, b = UserAccountManager.loggedUserB;
		for (int i = 0; i < 600 && training.simulations.Count == scheduled; i++) Host.Do("wait 1");
		Assert.Equal(scheduled - 1, training.simulations.Count);
		Assert.Equal(2, Engine.ActiveScene);
		Assert.Equal(1, a.gameSession.overallStatistics.gamesPlayed);
		Assert.Equal(1, a.gameSession.overallStatistics.analisysTable.Sum(row => row.sessionCount));
		Assert.Equal(1, b.gameSession.overallStatistics.analisysTable.Sum(row => row.sessionCount));
		Assert.NotSame(a, UserAccountManager.loggedUserA);

		training.simulations.Clear();
		for (int i = 0; i < 600 && Engine.ActiveScene == 2; i++) Host.Do("wait 1");
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Empty(Engine.Exceptions);
		string export = Path.Combine(System.Environment.CurrentDirectory, @"C:\superusersStats.txt");
		File.Delete(export);
		Launch("--training");
		Assert.Contains(a.nickname + "\n", File.ReadAllText(export));
		File.Delete(export);
		Assert.Equal(1, PlayerManager.instance.userAccountManager.fakeLocalUsers.Single(u => u.nickname == a.nickname).gameSession.overallStatistics.gamesPlayed);
	}
}
