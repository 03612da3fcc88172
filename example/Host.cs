// The host's part: it registers the scenes, loads build index 0 as Unity does, runs the frames and
// passes a user's actions, one a line, to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>Frames that run after each action, as after a touch (half a second).</summary>
	public const int FramesPerAction = 10;

	/// <summary>Panels that their Animator slides in (OptionsOn, PlayOn) and out (OptionsOff).</summary>
	static readonly string[] slidingPanels = { "Settings", "StatisticsMenu", "Profiles", "NewProfile", "PlayMenu", "PauseMenu" };

	/// <summary>Objects that their Animator shows while an integer parameter is above 0.</summary>
	static readonly Dictionary<string, string> shownByParameter = Enum.GetNames(typeof(StatementType)).ToDictionary(n => n, n => "OnOff");

	static Host()
	{
		shownByParameter["BonusOffer"] = "OnOff";
		shownByParameter["Summary"] = "Summary";
		foreach (string n in new[] { "mergeBonusLeft", "mergeBonusMiddle", "mergeBonusRight" }) shownByParameter[n] = "OnOff";
	}

	public static void Start(string[] args)
	{
		MenuScene.Offline = args.Contains("--offline");
		MenuScene.Cheat = args.Contains("--cheat");
		MenuScene.Training = args.Contains("--training");
		Engine.Reset();
		Engine.RegisterScene(0, MenuScene.BuildLoading);
		Engine.RegisterScene(1, MenuScene.BuildMenu);
		Engine.RegisterScene(2, GameScene.Build);
		Engine.LoadScene(0);
		Engine.RunFrames(FramesPerAction);
	}

	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Application.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			output.WriteLine("> " + line);
			output.WriteLine(Do(line));
		}
	}

	/// <summary>Carries out one action and says what came of it.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string verb = words[0];
		GameObject target = words.Length > 1 ? Visible(words[1]) : null;
		if (verb != "wait" && verb != "show" && verb != "key" && target == null) return "no active " + (words.Length > 1 ? words[1] : "object");
		switch (verb)
		{
			case "click":
				Button button = target.GetComponent<Button>();
				Toggle toggle = target.GetComponent<Toggle>();
				if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
				else if (toggle != null && toggle.interactable) toggle.isOn = toggle.group != null || !toggle.isOn;
				else return words[1] + " does not react";
				break;
			case "type":
				InputField field = target.GetComponent<InputField>();
				Slider slider = target.GetComponent<Slider>();
				float value;
				if (field != null) field.text = words.Length > 2 ? words[2] : "";
				else if (slider != null && slider.interactable && words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) slider.value = value;
				else return words[1] + " does not react";
				break;
			case "tap":
				Input.MouseDown(target);
				Engine.RunFrame();
				Input.MouseUp();
				break;
			case "drag":
				GameObject onto = Visible(words[2]);
				if (onto == null) return "no active " + words[2];
				Input.MouseDown(target);
				Engine.RunFrame();
				for (int i = 0; i < FramesPerAction; i++) { Input.MouseMove(onto); Engine.RunFrame(); }
				Input.MouseUp();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "wait":
				Engine.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
				return "ok";
			case "show":
				return Show();
			default:
				return "unknown action " + verb;
		}
		Engine.RunFrames(FramesPerAction);
		return "ok";
	}

	/// <summary>Whether the object is on screen: active, and not in a menu panel slid out.</summary>
	public static bool OnScreen(GameObject g)
	{
		if (g == null || !g.activeInHierarchy) return false;
		CardController card = g.GetComponentInParent<CardController>();
		if (card != null && g.name.StartsWith("Answer") && !card.cardQA.activeSelf) return false;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			if (slidingPanels.Contains(t.name) && !SlidIn(t.gameObject)) return false;
			if (shownByParameter.ContainsKey(t.name) && t.GetComponent<Animator>() != null && t.GetComponent<Animator>().GetInteger(shownByParameter[t.name]) <= 0) return false;
			if (t.name == "Main" && slidingPanels.Any(n => SlidIn(Kit.Find(n)))) return false;
		}
		return true;
	}

	static bool SlidIn(GameObject panel)
	{
		if (panel == null || panel.GetComponent<Animator>() == null) return false;
		string last = panel.GetComponent<Animator>().Triggers.LastOrDefault(x => x == "OptionsOn" || x == "OptionsOff" || x == "PlayOn" || x == "BackFromGame");
		return last == "OptionsOn" || last == "PlayOn" || last == "BackFromGame";
	}

	/// <summary>The object on screen of that name, else a cloned button or toggle (a profile) labelled so.</summary>
	static GameObject Visible(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && OnScreen(g))
			?? UnityEngine.Object.FindObjectsOfType<Selectable>().Select(s => s.gameObject).FirstOrDefault(g => Name(g) == name && OnScreen(g));
	}

	static string Name(GameObject g)
	{
		Text label = g.GetComponentInChildren<Text>();
		return g.name.EndsWith("(Clone)") && label != null ? label.text : g.name;
	}

	/// <summary>The screen: every shown text by its object's name, then the buttons and toggles.</summary>
	public static string Show()
	{
		List<string> lines = new List<string>();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && t.color.a > 0.1f && !string.IsNullOrEmpty(t.text) && OnScreen(t.gameObject))
			{
				CardController card = t.GetComponentInParent<CardController>();
				lines.Add((card != null ? card.name + "/" : "") + t.name + ": " + t.text.Replace("\n", " / "));
			}
		lines.Add("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable && OnScreen(b.gameObject)).Select(b => b.name)));
		lines.Add("toggles: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Toggle>().Where(b => OnScreen(b.gameObject)).Select(b => Name(b.gameObject) + (b.isOn ? "(on)" : ""))));
		return string.Join("\n", lines);
	}
}
