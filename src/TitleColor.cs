using UnityEngine;
using UnityEngine.UI;

public class TitleColor : MonoBehaviour {
	public Outline currentColor;
	// Use this for initialization
	void Start () {
		currentColor = GetComponent<Outline> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Turning the outline off and on every frame makes the graphic rebuild, so outline changes
		// show at once.
		currentColor.enabled = false;
		currentColor.enabled = true;
	}
}
