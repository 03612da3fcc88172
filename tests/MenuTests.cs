/*
 * Drives the main menu through a scripted host: Host.Do sends click, type and key commands to
 * whatever screen is on top, and Screen() returns a text dump of the visible UI that the
 * assertions search for "name: value" fragments. Each test first creates the profile Ann with
 * NewProfile, then mixes UI commands with direct writes to static state such as
 * UserAccountManager.loggedUserA and PlayerManager.instance to set up wins, XP or premium without
 * playing. Persistence is checked by reading files under SaveDir or by loading a fresh
 * UserAccountManager. The order of commands matters, since each one acts on the current top
 * screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void ProfileNamesAreCheckedAndAtMostFiveKept()
	{
		// Ann already exists, so typing "Ann" again below must trigger the duplicate-name dialog.
		NewProfile("Ann");
		Host.Do("click ProfileButton");
		Host.Do("click NewProfileButton");
		Host.Do("type NickName Ann");
		Host.Do("click NewProfileAccept");
		// Each error dialog must be dismissed with its OK button before the nickname can be typed
		// again.
		Assert.Contains("ProfileAlreadyExistsOK", Screen());
		Host.Do("click ProfileAlreadyExistsOK");
		// A dot is rejected as a wrong character, while the underscore and hyphen names further
		// down are accepted.
		Host.Do("type NickName A.b");
		Host.Do("click NewProfileAccept");
		Assert.Contains("ProfileWrongCharactersOK", Screen());
		Host.Do("click ProfileWrongCharactersOK");
		// An empty nickname is not refused: the profile is created as Player2, and its data.xml is
		// written under users/Player2.
		Host.Do("type NickName ");
		Host.Do("click NewProfileAccept");
		Assert.Contains("buttonProfile: Player2", Screen());
		Assert.True(File.Exists(Path.Combine(SaveDir, "users", "Player2", "data.xml")));
		// These three names bring the count to five: Ann, Player2, Bo_1, Cy-2 and Di.
		foreach (string name in new[] { "Bo_1", "Cy-2", "Di" })
		{
			Host.Do("click ProfileButton");
			Host.Do("click NewProfileButton");
			Host.Do("type NickName " + name);
			Host.Do("click NewProfileAccept");
		}
		Host.Do("click ProfileButton");
		Host.Do("click NewProfileButton");
		// The limit is enforced as soon as NewProfileButton is clicked, before any name is typed,
		// and the count stays at five.
		Assert.Contains("TooManyOK", Screen());
		Assert.Equal(5, PlayerManager.instance.userAccountManager.realLocalUsers.Count);
	}

	[Fact]
	public void ProfilesLogInDeleteAndResetWithTheLast()
	{
		NewProfile("Ann");
		// Launch starts the game again, so the menu comes up from the saved Ann profile.
		Launch();
		Host.Do("click ProfileButton");
		Host.Do("click NewProfileButton");
		Host.Do("type NickName Bob");
		Host.Do("click NewProfileAccept");
		Assert.Contains("buttonProfile: Bob", Screen());
		Assert.Contains("Bob", File.ReadAllText(Path.Combine(SaveDir, "users.xml")));
		// Bob is now the logged user; giving him Polish here shows later that each profile keeps
		// its own language and that it is applied on login.
		UserAccountManager.loggedUserA.currentLanguage = LanguageSwitcher.TextLanguage.POLISH;
		Host.Do("click ProfileButton");
		// The profile list marks the logged user with "(on)".
		Assert.Contains("toggles: Ann Bob(on)", Screen());
		Host.Do("click Ann");
		Host.Do("click Login");
		Assert.Contains("buttonProfile: Ann", Screen());
		Host.Do("click ProfileButton");
		Host.Do("click Bob");
		Host.Do("click Login");
		Assert.Contains("PlayLabel: Graj", Screen());
		Host.Do("click ProfileButton");
		// Delete removes the logged user Bob, both his folder and his toggle, and leaves Ann
		// selected.
		Host.Do("click Delete");
		Host.Do("click DeleteYes");
		Assert.False(Directory.Exists(Path.Combine(SaveDir, "users", "Bob")));
		Assert.Contains("toggles: Ann(on)", Screen());
		// Marks the first bot with 1 XP and saves it, so the check below can tell whether the bots
		// were reset.
		PlayerManager.instance.userAccountManager.fakeLocalUsers[0].gameSession.overallStatistics.xpPoints = 1;
		PlayerManager.instance.userAccountManager.SaveFakeLocalUserProfiles();
		// Deleting Ann, the last profile, returns to the new-profile screen, and the marked bot is
		// no longer among the bots.
		Host.Do("click Delete");
		Host.Do("click DeleteYes");
		Assert.Contains("NewProfileAccept", Screen());
		Assert.False(File.Exists(Path.Combine(SaveDir, "superusers.xml")));
		Assert.DoesNotContain(PlayerManager.instance.userAccountManager.fakeLocalUsers, b => b.gameSession.overallStatistics.xpPoints == 1);
	}

	[Fact]
	public void CustomisingWrapsLocksAcceptsAndCancels()
	{
		NewProfile("Ann");
		Host.Do("click CustomizeButton");
		// Only Accept shows with the default choices. The leading space keeps a button name from
		// matching as the tail of a longer name.
		Assert.Equal(new[] { "Accept" }, new[] { "Accept", "GoPremium", "Locked" }.Where(b => Screen().Contains(" " + b)));
		// ColorDown from the first colour wraps to the last one, Purple, which is locked behind a
		// card-count goal.
		Host.Do("click ColorDown");
		Assert.Contains("avatarColorName: Purple", Screen());
		Assert.Contains("HowToUnlock: answer 10 cards of this color", Screen());
		Host.Do("click ColorUp");
		Host.Do("click CardBackUp");
		Assert.Contains("HowToUnlock: LEVEL 5 needed", Screen());
		Host.Do("click CardBackDown");
		// With CustomizeController.instance set to null, stepping to a locked card back still
		// shows " Locked". The instance is restored afterwards so the later clicks work.
		CustomizeController customize = CustomizeController.instance;
		CustomizeController.instance = null;
		Host.Do("click CardBackUp");
		Assert.Contains(" Locked", Screen());
		CustomizeController.instance = customize;
		Host.Do("click CardBackDown");
		// Four steps up reach a premium-only avatar; four steps down return to the start.
		for (int i = 0; i < 4; i++) Host.Do("click AvatarUp");
		Assert.Contains("GoPremium", Screen());
		for (int i = 0; i < 4; i++) Host.Do("click AvatarDown");
		Host.Do("click GenderSwitch");
		Host.Do("click BackgroundUp");
		Assert.Contains("HowToUnlock: LEVEL 3 needed", Screen());
		Host.Do("click BackgroundDown");
		// Accept stores gender 1 in memory, and reloading through a fresh manager shows it was
		// also written to disk.
		Host.Do("click Accept");
		Assert.Equal(1, UserAccountManager.loggedUserA.gender);
		Assert.Equal(1, new UserAccountManager().Tap(m => m.LoadRealLocalUserProfiles()).realLocalUsers.Single().gender);
		// Cancel drops both pending changes, so gender stays 1 and the colour stays 0.
		Host.Do("click CustomizeButton");
		Host.Do("click GenderSwitch");
		Host.Do("click ColorUp");
		Host.Do("click CustomizeCancel");
		Assert.Equal(1, AvatarManager.instance.gender);
		Assert.Equal(0, AvatarManager.instance.colorChosen);
	}

	[Fact]
	public void StatisticsNeedPremiumThenShowTheProfileAndRanks()
	{
		NewProfile("Ann");
		// A free user gets the premium popup instead of the statistics screen.
		Host.Do("click Statistics");
		Assert.Contains("PremiumClose", Screen());
		Assert.DoesNotContain("StatisticsBack", Screen());
		Host.Do("click PremiumClose");
		Host.Do("click BuyPremium");
		// Clicking Subscribe alone does not grant premium. Premium is granted only when the store
		// approves the "nonconsumable" purchase, which returns Complete.
		Host.Do("click Subscribe");
		Assert.Equal(Premium.Free, PlayerManager.instance.isPremium);
		Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.Store.Approve("nonconsumable"));
		Assert.Equal(Premium.Premium, PlayerManager.instance.isPremium);
		Host.Do("click PremiumClose");
		// Wins and XP are set directly. The assertions pin wins to three zero-padded digits and
		// ranks to ordinal form for these values.
		UserAccountManager.loggedUserA.gameSession.overallStatistics.wins = 3;
		UserAccountManager.loggedUserA.gameSession.overallStatistics.xpPoints = 195000;
		Host.Do("click Statistics");
		Host.Do("click ExpRanking");
		string screen = Screen();
		Assert.Contains("wins: 003", screen);
		Assert.Contains("xpPoints: 195000", screen);
		Assert.Contains("rankingGameRank: 51st", screen);
		Assert.Contains("expRank: 3rd", screen);
		Assert.Contains("Text_Name (1): Ann", screen);
	}

	[Fact]
	public void TutorialCreditsWebsiteAndQuit()
	{
		NewProfile("Ann");
		Host.Do("click TutorialButton");
		Assert.Contains("TopicTitle0: The cards", Screen());
		Host.Do("click Topic0");
		// Previous from the first page wraps to page 4/4, and Next from there wraps back to the
		// first title.
		Host.Do("click HelpPrevious");
		Assert.Contains("HelpPage: 4/4", Screen());
		Host.Do("click HelpNext");
		Assert.Contains("HelpTitle: The cards", Screen());
		Host.Do("click HelpClose");
		Host.Do("click TutorialClose");
		Host.Do("click Credits");
		Assert.Contains("CreditsText", Screen());
		Host.Do("click CreditsClose");
		// Opened links are recorded in Application.OpenedUrls, so the most recent entry is the one
		// just opened.
		Host.Do("click Website");
		Assert.Equal("https://example.com/quizcards", Application.OpenedUrls.Last());
		Host.Do("click BuyPremium");
		Host.Do("click BuyFull");
		Assert.Contains("store/apps", Application.OpenedUrls.Last());
		Host.Do("click PremiumClose");
		Host.Do("click Quit");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void EscapeClosesTheScreenOnTop()
	{
		NewProfile("Ann");
		// Each pair is an opening button and a control that exists only on the screen it opens.
		// Escape must close that screen and return to the menu, so PlayLabel is visible again.
		foreach (string[] open in new[] { new[] { "Options", "SettingsBack" }, new[] { "ProfileButton", "ProfilesBack" }, new[] { "Play", "PlayBack" },
			new[] { "CustomizeButton", "CustomizeCancel" }, new[] { "TutorialButton", "TutorialClose" }, new[] { "Credits", "CreditsClose" }, new[] { "Statistics", "PremiumClose" } })
		{
			Host.Do("click " + open[0]);
			Assert.Contains(open[1], Screen());
			Host.Do("key Escape");
			Assert.DoesNotContain(open[1], Screen());
			Assert.Contains("PlayLabel", Screen());
		}
		// With the new-profile form opened over the profile list, Escape closes only the form; a
		// second Escape closes the list.
		Host.Do("click ProfileButton");
		Host.Do("click NewProfileButton");
		Host.Do("key Escape");
		Assert.DoesNotContain("NewProfileAccept", Screen());
		Assert.Contains("ProfilesBack", Screen());
		Host.Do("key Escape");
		Assert.Contains("PlayLabel", Screen());
		// Once the user is premium, Statistics opens the real screen, and Escape still returns to
		// the menu.
		PlayerManager.instance.setToPremium();
		Host.Do("click Statistics");
		Host.Do("key Escape");
		Assert.Contains("PlayLabel", Screen());
		// One win unlocks the standard mode. Escape from its screen goes back to the mode list,
		// where QuickGame is shown.
		UserAccountManager.loggedUserA.gameSession.overallStatistics.wins = 1;
		ChooseMode("StandardGame");
		Assert.Contains("StandardBack", Screen());
		Host.Do("key Escape");
		Assert.DoesNotContain("StandardBack", Screen());
		Assert.Contains("QuickGame", Screen());
	}

	[Fact]
	public void ModesUnlockShowTheirIntroOnceAndTheirScreens()
	{
		NewProfile("Ann");
		Host.Do("click Play");
		// A fresh profile sees both modes locked, and clicking the locked standard mode shows no
		// intro.
		Assert.Contains("StandardGame: locked", Screen());
		Assert.Contains("SurvivalGame: locked", Screen());
		Host.Do("click StandardGame");
		Assert.DoesNotContain("StandardGameIntroOK", Screen());
		UserAccount ann = UserAccountManager.loggedUserA;
		ann.gameSession.overallStatistics.wins = 5;
		ann.gameSession.overallStatistics.xpLevel = 2;
		ann.gameSession.rankingGameStatistics.rank = 8;
		ann.gameSession.rankingGameStatistics.league = 2;
		Host.Do("click PlayBack");
		// Initialize is called again so the menu reevaluates what is unlocked from the stats set
		// above.
		MainMenuController.instance.Initialize();
		Host.Do("click Play");
		Assert.Contains("SurvivalGame: survival game", Screen());
		Host.Do("click RankingGame");
		Assert.Contains("RankingGameIntroOK", Screen());
		// The intro flag is saved to disk already while the intro is showing, before its OK button
		// is clicked, so the second visit skips the intro.
		Assert.True(new UserAccountManager().Tap(m => m.LoadRealLocalUserProfiles()).realLocalUsers.Single().rankinggameIntroShown);
		Host.Do("click RankingGameIntroOK");
		Host.Do("click RankingGame");
		Assert.DoesNotContain("RankingGameIntroOK", Screen());
		string ladder = Screen();
		Assert.Contains("League: league 2", ladder);
		// At rank 8 the ladder lists the rungs from 11 down to 6.
		for (int rung = 11; rung >= 6; rung--) Assert.Contains("RankingNum: " + rung, ladder);
		Host.Do("click RankingBack");
		// Rank 1 leads to the end dialog instead of the ladder.
		ann.gameSession.rankingGameStatistics.rank = 1;
		Host.Do("click RankingGame");
		Assert.Contains("RankingEndOK", Screen());
	}
}

/// <summary>
/// Tap runs the action on the value and returns that same value, so an object can be created,
/// loaded and queried in one expression.
/// </summary>
static class TestExtensions
{
	/// <summary>
	/// Tap has no null check, so a null action throws before anything is returned.
	/// </summary>
	public static T Tap<T>(this T value, System.Action<T> action) { action(value); return value; }
}
