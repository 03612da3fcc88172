using UnityEngine;
using UnityEngine.UI;

public class DifficultySymbolController : MonoBehaviour {

	public Text difficultyText;
	public bool pressing;

	private EventsManager eventManager;
	private float dragTime;

	// Use this for initialization
	void Start () {
		eventManager = GameObject.Find("Managers/EventsManager").GetComponent<EventsManager>();
	}
	
	// Update is called once per frame
	void Update () {
	//holding symbol text display
		if(!pressing)  //click and stop holding -> fade out
		{
			// On release, a press under 0.25 s fades the text in and a longer hold turns it off.
			// dragTime is reset, so this acts once per release.
			if(dragTime > 0f && dragTime < 0.25f) //if quick press -> fade in
			{
				eventManager.fadeInBonusText(difficultyText);
			}
			else if(dragTime >= 0.25f)
			{
				eventManager.turnOffBonusText(difficultyText);
			}
			dragTime = 0f;
		}
		else
		{
			dragTime += Time.deltaTime;
			// While the symbol is held past 0.25 s, the text scrolls every frame.
			if(dragTime >= 0.25f)
			{
				eventManager.scrollBonusText(difficultyText);
			}
		}
	}

	void OnMouseDown() {
		pressing = true;
	}
	void OnMouseDrag() {
		pressing = true;
	}
	void OnMouseUp() {
		if(pressing)
			pressing = false;
	}
}
