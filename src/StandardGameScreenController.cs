using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The standard-game screen: each time it opens, PlayerManager picks six opponents (two of each
/// difficulty) and they are put on the buttons; the toggled one is played.
/// </summary>
public class StandardGameScreenController : MonoBehaviour {

    public static StandardGameScreenController instance;

    public GameObject[] profileButtons;

    void Awake () {
        instance = this;
    }

    void OnEnable () {
        PlayerManager.instance.assignStandardGameOpponents();
        for (int i = 0; i < profileButtons.Length; i++)
        {
            StandardGameButtonController button = profileButtons[i].GetComponent<StandardGameButtonController>();
            button.user = PlayerManager.instance.userAccountManager.fakeLocalUsers[PlayerManager.instance.standardGameOpponentsToAssign[i]];
            button.setDataToUI();
        }
    }
}
