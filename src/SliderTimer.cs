using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 20-second answer clock of a question card, shown on the card's slider. While enabled it runs
/// down; at zero it tells EventsManager once and stops.
/// </summary>
public class SliderTimer : MonoBehaviour {

	public const float startValueTimer = 20f;
	public float currentTimer = startValueTimer;

	private Slider slider;

	void Awake () {
		slider = GetComponent<Slider> ();
	}

	void Update () {
		currentTimer -= Time.deltaTime;
		if (currentTimer <= 0) {
			currentTimer = 0;
			showTimer ();
			this.enabled = false;
			EventsManager.instance.timerEnd ();
			return;
		}
		showTimer ();
	}

	private void showTimer () {
		if (slider != null) {
			slider.value = currentTimer / startValueTimer;
		}
	}

	public void reset () {
		currentTimer = startValueTimer;
		showTimer ();
	}

	public void setToZero () {
		currentTimer = 0;
		showTimer ();
	}

	/// <summary>
	/// Doubles the time left: 7 s left becomes 14 s.
	/// </summary>
	public void doubleTimer () {
		currentTimer *= 2;
		showTimer ();
	}
}
