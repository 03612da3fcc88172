using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine with its own empty save folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string SaveDir;

	protected EngineTest()
	{
		SaveDir = Path.Combine(Path.GetTempPath(), "quizcards-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		Environment.SetEnvironmentVariable("QUIZ_SAVE_DIR", SaveDir);
		Engine.Reset();
		PlayerManager.savepath = SaveDir;
		UserAccountManager.loggedUserA = UserAccountManager.loggedUserB = null;
		MainMenuController.cameBackFromGame = 0;
		BackButtonInvokerAndroid.currentScriptInstance = null;
		LanguageSwitcher.currentLang = LanguageSwitcher.TextLanguage.POLISH;
	}

	/// <summary>Starts the program as the example does, with the arguments given, and clicks Start.</summary>
	protected static void Launch(params string[] args)
	{
		Host.Start(args);
		Assert.Equal("ok", Host.Do("click Start"));
	}

	protected static string Screen() { return Host.Show(); }

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}

	protected static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
}
