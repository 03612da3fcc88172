// Stand-in for Unity's Time, Input, yield instructions, Debug, Application, Screen, PlayerPrefs,
// Resources and the other static services the scripts call. Time moves by a fixed step per frame,
// scaled by timeScale; input comes from the host; PlayerPrefs live in a file under
// Application.persistentDataPath, which the environment variable QUIZ_SAVE_DIR sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The real seconds one frame stands for.</summary>
		public const float Step = 0.05f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		internal static void Advance()
		{
			// Every frame stands for exactly 0.05 s, scaled by timeScale. Unity measures the real
			// time between frames and caps it at maximumDeltaTime, which is never read here.
			deltaTime = Step * timeScale;
			time += deltaTime;
			unscaledTime += Step;
		}
		internal static void Reset() { timeScale = 1f; time = 0; unscaledTime = 0; deltaTime = 0; }
	}

	public class YieldInstruction
	{
		internal virtual void Begin() { }
		internal virtual bool Ready() { return true; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float seconds; float end;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		internal override void Begin() { end = Time.time + seconds; }
		internal override bool Ready() { return Time.time >= end; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float end;
		public WaitForSecondsRealtime(float seconds) { end = Time.unscaledTime + seconds; }
		public override bool keepWaiting { get { return Time.unscaledTime < end; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation = true;
		internal override bool Ready() { return isDone; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { WindowsEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, Polish, German, French, Spanish, Unknown }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>The system's language: the environment variable LANG, e.g. pl_PL.UTF-8 is Polish.</summary>
		public static SystemLanguage systemLanguage
		{
			// Only Polish (when LANG starts with "pl") or English is ever returned, whereas Unity
			// reports the operating system's language.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("pl") ? SystemLanguage.Polish : SystemLanguage.English; }
		}

		/// <summary>The save folder: QUIZ_SAVE_DIR, else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("QUIZ_SAVE_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuizCards");
				return dir;
			}
		}

		/// <summary>The addresses the game asked to open; nothing is opened.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }

		public static bool QuitRequested { get; private set; }
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		internal static void Reset() { QuitRequested = false; OpenedUrls.Clear(); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings { public static int antiAliasing; }

	public static class AudioListener { public static float volume = 1f; }

	/// <summary>Kept in prefs.xml under Application.persistentDataPath, written on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.xml"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(File))
						foreach (XElement e in XDocument.Load(File).Root.Elements())
							values[(string)e.Attribute("key")] = e.Value;
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		/// <summary>
		/// Only this method writes prefs.xml. Unity also writes prefs when the application quits,
		/// so values set here without calling Save are lost when the process ends.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			new XDocument(new XElement("prefs", Values.Select(p => new XElement("pref", new XAttribute("key", p.Key), p.Value)))).Save(File);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>
	/// Loads name.txt or name.xml from the Resources folder beside the game's assembly (src/Resources),
	/// or an asset the host registered under that name.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Finds only registered assets and text files, which come back as TextAsset. Unity's
		/// Resources.Load returns any kind of asset stored under that path.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset = Engine.Asset(path);
			if (asset != null) return asset;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".txt", ".xml" })
			{
				string file = Path.Combine(root, path + ext);
				if (System.IO.File.Exists(file)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
