/*
 * Counts elapsed time each frame and shows it as a 0 to 1 fraction of the timer length on a
 * slider. On reaching the full length, it tells the events manager and then disables itself
 * through endTimer. startTimer sets the length and zeroes the count only when the timer is not
 * already initialized.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerRozgrywki : MonoBehaviour {

	public Slider slider;
	public float timerPercent;

	private EventsManager eventManager;
	private float currentTimer;
	private bool outOfTime = false;
	private bool isInitialized = false;
	private float startValueTimer = 30f;
	private float lastTimeLength = 30f;

	// Use this for initialization
	void Start () {
		eventManager = GameObject.Find ("Managers/EventsManager").GetComponent<EventsManager> ();
		slider.value = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		currentTimer += Time.deltaTime;
		lastTimeLength = currentTimer;
		timerPercent = currentTimer / startValueTimer;
		

		// Clamps the fraction so the exact equality test below can fire. For example, 31 seconds
		// of a 30-second timer gives 1.03, which becomes 1.
		if (timerPercent >= 1) {
			timerPercent = 1;
		}

		slider.value = timerPercent;

		if (timerPercent == 1) {
			outOfTime = true;
			eventManager.timerRozgrywkiEnd ();
			endTimer ();
		}

	}

	public void startTimer(float timeLength){
		if (isInitialized) {
			timeLength = lastTimeLength;
		} else {
			outOfTime = false;
			isInitialized = true;
			startValueTimer = timeLength;
			lastTimeLength = 0;
			currentTimer = 0;
			slider.value = 0;
			timerPercent = 0;
		}
	}
	public void endTimer(){
		isInitialized = false;
		startValueTimer = 20;
		slider.value = 0;
		timerPercent = 0;
		// Disabling the component stops Update, so the end event is raised once per run.
		this.enabled = false;
	}

	public bool getOutOfTime(){
		return outOfTime;
	}
}
