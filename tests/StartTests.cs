/*
 * Checks what happens at launch. A first run writes the 50 default bot files and asks for a
 * profile. A saved, logged-in profile opens the main menu in its language, while a logged-out one
 * brings back the new-profile form. The language follows the system LANG until a preference is
 * stored, and an offline start shows the network error. Engine.Exceptions is asserted empty where
 * a launch must run without errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void FirstRunSavesTheDefaultBotsAndAsksForAProfile()
	{
		Launch();
		Assert.Equal(1, Engine.ActiveScene);
		Assert.Equal(50, Directory.GetFiles(Path.Combine(SaveDir, "superusers")).Length);
		Assert.Contains("NewProfileAccept", Screen());
		Assert.DoesNotContain("NetworkError", Screen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SavedProfileOpensTheMainMenuInItsLanguage()
	{
		Launch();
		Host.Do("type NickName Ann");
		Host.Do("click NewProfileAccept");
		// The language is set and the profile saved, so the next Launch must restore both the
		// profile and the Polish labels.
		MainMenuController.SetLanguage(LanguageSwitcher.TextLanguage.POLISH);
		PlayerManager.instance.userAccountManager.SaveRealLocalUserProfiles();

		Launch();
		Assert.Contains("buttonProfile: Ann", Screen());
		Assert.Contains("PlayLabel: Graj", Screen());
		Assert.Empty(Engine.Exceptions);

		// Marking the user as not logged and saving makes the next launch ask for a profile again.
		UserAccountManager.loggedUserA.logged = false;
		PlayerManager.instance.userAccountManager.SaveRealLocalUserProfiles();
		Launch();
		Assert.Contains("NewProfileAccept", Screen());
	}

	[Fact]
	public void LanguageFollowsTheSystemThenTheStoredPreference()
	{
		// LANG is saved first and restored in finally, so later tests see the original system
		// language.
		string system = System.Environment.GetEnvironmentVariable("LANG");
		try
		{
			System.Environment.SetEnvironmentVariable("LANG", "pl_PL.UTF-8");
			Launch();
			Assert.Equal(LanguageSwitcher.TextLanguage.POLISH, LanguageSwitcher.currentLang);
			// Once Polish has been chosen, a changed system LANG no longer switches the language.
			// Only setting the "POLISH" pref to "ENGLISH" changes it on the next launch.
			System.Environment.SetEnvironmentVariable("LANG", "en_GB.UTF-8");
			Launch();
			Assert.Equal(LanguageSwitcher.TextLanguage.POLISH, LanguageSwitcher.currentLang);
			PlayerPrefs.SetString("POLISH", "ENGLISH");
			PlayerPrefs.Save();
			Launch();
			Assert.Equal(LanguageSwitcher.TextLanguage.ENGLISH, LanguageSwitcher.currentLang);
		}
		finally { System.Environment.SetEnvironmentVariable("LANG", system); }
	}

	[Fact]
	public void OfflineStartShowsTheNetworkError()
	{
		Launch("--offline");
		Assert.Contains("NetworkErrorText", Screen());
	}
}
