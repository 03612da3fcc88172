/*
 * Loads the game or menu scene asynchronously behind a panel and keeps the screen awake. Both load
 * methods first clear the Android back-button handler if one exists; the menu path also destroys
 * the player and avatar manager objects. Leaving from the overlay menu removes the banner ad,
 * saves the profile if the volume changed, then loads the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component starts.
	/// </summary>
	public static LevelLoader instance;
	public GameObject panel;

	AsyncOperation async;

	// Use this for initialization
	void Start ()
	{
        instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update () {
        Screen.sleepTimeout = 0;

         Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	public void LoadGameScene()
	{	
        if(BackButtonInvokerAndroid.currentScriptInstance != null)
        {
            BackButtonInvokerAndroid.currentScriptInstance.Clear();
        }

		// Build index 2 is the game scene; the menu uses index 1.
		StartCoroutine (LevelCorutine(2));
	}

	public void LoadMenuScene()
	{	
        if(BackButtonInvokerAndroid.currentScriptInstance != null)
        {
            BackButtonInvokerAndroid.currentScriptInstance.Clear();
        }

        if(PlayerManager.instance != null)
        {
            Destroy(PlayerManager.instance.gameObject);
        }

        if(AvatarManager.instance != null)
        {
            Destroy(AvatarManager.instance.gameObject);
        }

		StartCoroutine (LevelCorutine(1));
	}

    public void exitGameFromOverlayMenu()
    {
        if(GameStatesManager.instance != null)
        {
            GameStatesManager.instance.destroyBannerAd();
        }

        MainMenuController.cameBackFromGame = 0;

        // The flag is cleared before saving, so a repeated exit does not save again.
        if(EventsManager.instance.volumeChanged == true) {
            EventsManager.instance.volumeChanged = false;
            PlayerManager.instance.userAccountManager.SaveCurrentRealLocalUserProfile();
        }

        this.LoadMenuScene();

    }


    IEnumerator LevelCorutine(int scene)
	{	
		// Nothing in this class turns the panel off again.
		panel.SetActive (true);

		async = SceneManager.LoadSceneAsync (scene);
		// Checks once per frame until loading finishes.
		while (!async.isDone) 
		{
			yield return null;
		}

		async.allowSceneActivation = false;

		Wait (5f);

	}

	IEnumerator Wait(float duration)
	{
		yield return new WaitForSeconds (duration);
	}

	IEnumerator Activate()
	{
		async.allowSceneActivation = true;
		yield return null;

	}
	

}
