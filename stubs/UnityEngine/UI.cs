// Stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events: the components hold their values
// and raise their events as Unity's do; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap);
	}

	/// <summary>
	/// Listeners wired in the scene (the inspector's persistent calls, which the host adds with
	/// AddPersistentListener) run first and stay through RemoveAllListeners, as in Unity; AddListener
	/// adds a runtime one.
	/// </summary>
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> persistent = new List<UnityAction>(), listeners = new List<UnityAction>();
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in persistent.Concat(listeners).ToList()) a(); }
		internal override void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap)
		{
			persistent = ((UnityEvent)other).persistent.Select(l => (UnityAction)remap(l)).ToList();
			listeners = ((UnityEvent)other).listeners.Select(l => (UnityAction)remap(l)).ToList();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> persistent = new List<UnityAction<T0>>(), listeners = new List<UnityAction<T0>>();
		public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in persistent.Concat(listeners).ToList()) a(arg); }
		internal override void CopyFrom(UnityEventBase other, Func<Delegate, Delegate> remap)
		{
			persistent = ((UnityEvent<T0>)other).persistent.Select(l => (UnityAction<T0>)remap(l)).ToList();
			listeners = ((UnityEvent<T0>)other).listeners.Select(l => (UnityAction<T0>)remap(l)).ToList();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle;
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Outline : Behaviour { }

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>
	/// No allowSwitchOff here, so turning a grouped toggle off leaves none on, unlike Unity, which
	/// keeps one on unless switching off is allowed.
	/// </summary>
	public class ToggleGroup : Behaviour
	{
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (on && group != null)
					foreach (Toggle other in Object.FindObjectsOfType<Toggle>().Where(t => t != this && t.group == group && t.isOn))
						other.isOn = false;
				onValueChanged.Invoke(on);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		float current;

		public float value
		{
			get { return current; }
			set
			{
				// No wholeNumbers option here, so the value is only clamped, never rounded.
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public Text textComponent;
		string current = "";
		public string text
		{
			get { return current; }
			// No onValueChanged is raised and no character limit applies here, unlike Unity's
			// InputField.
			set { current = value ?? ""; if (textComponent != null) textComponent.text = current; }
		}
	}
}
