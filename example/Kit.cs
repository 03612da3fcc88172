// The host's helpers for building scenes in code, as Unity's scene files would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.SetActive(active);
		return g;
	}

	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button with a label, wired as the inspector wires it.</summary>
	public static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
	{
		Button b = Add<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		foreach (UnityAction a in onClick) b.onClick.AddPersistentListener(a);
		return b;
	}

	public static Toggle Tog(string name, GameObject parent, ToggleGroup group, params UnityAction<bool>[] onChange)
	{
		Toggle t = Add<Toggle>(name, parent);
		t.group = group;
		Label("Label", t.gameObject, name);
		foreach (UnityAction<bool> a in onChange) t.onValueChanged.AddPersistentListener(a);
		return t;
	}

	static readonly Type[] filled = { typeof(GameObject), typeof(Text), typeof(Image), typeof(Button), typeof(Toggle), typeof(Slider),
		typeof(InputField), typeof(Transform), typeof(RectTransform), typeof(Animator), typeof(AudioSource), typeof(Light), typeof(Camera) };

	/// <summary>
	/// Gives every still-empty engine-typed public field of the game's components a child object
	/// named after the field (a GameObject field gets an inactive one with an Animator, as the
	/// scene's pop-ups and panels start hidden; the others get an Animator too).
	/// </summary>
	public static void Fill(GameObject root)
	{
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
		{
			if (b.GetType().Assembly != typeof(PlayerManager).Assembly) continue;
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!filled.Contains(f.FieldType) || !(f.GetValue(b) as UnityEngine.Object == null)) continue;
				if (f.FieldType == typeof(GameObject))
				{
					GameObject g = Obj(f.Name, b.gameObject, false);
					g.AddComponent<Animator>();
					f.SetValue(b, g);
				}
				else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
					f.SetValue(b, Obj(f.Name, b.gameObject).transform);
				else
				{
					GameObject g = Obj(f.Name, b.gameObject);
					f.SetValue(b, g.AddComponent(f.FieldType));
					if (g.GetComponent<Animator>() == null) g.AddComponent<Animator>();
				}
			}
		}
	}

	/// <summary>The active object of that name, searched through every scene object.</summary>
	public static GameObject Find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	/// <summary>A blank placeholder for missing art.</summary>
	public static Sprite[] Sprites(string prefix, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();
	}

	public static string DataFile(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, name);
	}
}
