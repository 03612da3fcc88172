/*
 * Holds the user account behind one profile list button and reports whether that button's Toggle
 * is on; Start finds the profiles panel controller by its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileButtonController : MonoBehaviour {

	public static Color32 defaultColor = new Color32(81,81,81,255);
	public static Color32 loggedColor = new Color32(81,255,81,255);
	public static Color32 selectedColor = new Color32(81,81,255,255);
	public ProfilesUIController profilesUIController;
	public UserAccount userAccount; 

	// Use this for initialization
	void Start () {
		profilesUIController = GameObject.Find ("Panel_Profiles").GetComponent<ProfilesUIController>();	
	}
    public bool isSelected() {
        return gameObject.GetComponent<Toggle>().isOn;
    }
}
