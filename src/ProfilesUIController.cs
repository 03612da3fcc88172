/*
 * Runs the profile selection screen: it builds one toggle button per local profile and handles
 * opening the screen, creating, logging into and deleting profiles. Each click handler first
 * checks the main menu's shared delay timer and then resets it, so touches that land within the
 * delay are ignored. playerManager is cached only in refreshProfilesList, so openProfilesMenu must
 * run before the new-profile, delete and login handlers, which read it. Deleting takes two clicks
 * through a confirmation popup. Removing the last profile wipes the saved superuser data and falls
 * back to default profiles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;

public class ProfilesUIController : MonoBehaviour {

    //-------------------------GameObjects-ProfilesUIController---------------------------------
    //UI elements referencees
    public static ProfilesUIController instance = null;
    public MainMenuController mainMenuController;
    PlayerManager playerManager;
	public GameObject profileListParent;
	public GameObject profileButtonPrefab;
    public GameObject tooManyProfiles;
    
	public GameObject panelProfiles;
    public GameObject profiles;
	public GameObject panelNewProfile;

	public GameObject profilesLoginBtn;
	public GameObject profilesBackBtn;

	public GameObject newProfileBackBtn;
    public GameObject areYouSurePupUp;

    public bool closeProfilesUI = false;
    /// <summary>
    /// Lets onProfileDeleteClick tell the first click, which shows the popup, from the second,
    /// which deletes.
    /// </summary>
    public bool isAreYouSurePupUpShown = false;
    //-------------------------GameObjects-ProfilesUIController---------------------------------

    public void showBackInNewProfile() {
        // The back button appears only when at least one real profile exists to go back to; with
        // none, the user has to create one.
        if (PlayerManager.instance.userAccountManager.realLocalUsers.Count > 0) {
            newProfileBackBtn.SetActive(true);
        } else {
            newProfileBackBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Whichever instance was enabled most recently becomes the static instance used by the
    /// handlers below.
    /// </summary>
    void OnEnable() {
        instance = this;
    }
    public void openProfilesMenu()
    {
        // If the delay timer has not been reset to less than zero then return / Ignore the touch
        if (mainMenuController.delayTimer >= 0) { return; }
        // Set the delay timer to allow for next touch
        mainMenuController.delayTimer = 0.2f;

        // The same OptionsOn trigger fires on the main menu, title and profiles animators;
        // onBackClicked fires OptionsOff on the same three to reverse it.
        mainMenuController.main.GetComponent<Animator>().SetTrigger("OptionsOn");
        mainMenuController.panelTitle.GetComponent<Animator>().SetTrigger("OptionsOn");
        profiles.GetComponent<Animator>().SetTrigger("OptionsOn");
        
        // Rebuilding the list here also caches playerManager, which the other handlers depend on.
        refreshProfilesList();
    }
    public void refreshProfilesList() {
        playerManager = PlayerManager.instance;
        // If any link in the chain is missing, the list is left as it is rather than throwing.
        if (playerManager == null) return;
        if (playerManager.userAccountManager == null) return;
        if (playerManager.userAccountManager.realLocalUsers == null) return;

        Debug.Log ("refreshProfilesList");
		
		// GetComponentsInChildren includes the parent's own Transform as well as every nested one,
		// so the name check skips the parent itself. Destroy only takes effect at the end of the
		// frame.
		Transform[] children = profileListParent.GetComponentsInChildren<Transform> ();

		for (int i = 0; i < children.Length; i++)
		{
			if (!children [i].gameObject.name.Equals (profileListParent.name)) {
				Destroy (children [i].gameObject);
				Debug.Log ("refreshProfilesList Destroy");
			}
		}

        for (int i = 0; i < playerManager.userAccountManager.realLocalUsers.Count; i++)
        {
			GameObject go = Instantiate (profileButtonPrefab) as GameObject;
			go.GetComponentInChildren<Text>().text = playerManager.userAccountManager.realLocalUsers[i].nickname;
			go.GetComponent<ProfileButtonController> ().userAccount = playerManager.userAccountManager.realLocalUsers [i];
			go.transform.SetParent (profileListParent.transform, false);
			// Buttons stack downward from y = 240 in steps of 120: index 0 sits at 240, index 2 at
			// 0 and index 4 at -240.
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 240-i*120);
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, go.GetComponent<RectTransform>().sizeDelta.y);
			go.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
            // Sharing the parent's ToggleGroup allows at most one selected profile, and the
            // logged-in profile starts selected.
            go.GetComponent<Toggle> ().group = profileListParent.GetComponent<ToggleGroup> ();
            if (playerManager.userAccountManager.realLocalUsers[i].logged) {
                go.GetComponent<Toggle>().isOn = true;
            }
			// Turning the object off and on again reruns OnDisable and OnEnable on its components.
			go.SetActive (false);
			go.SetActive (true);
			Debug.Log ("refreshProfilesList Add button");
        }
    }

    public void onNewProfileButtonClick() {
        // If the delay timer has not been reset to less than zero then return / Ignore the touch
        if (mainMenuController.delayTimer >= 0) { return; }
        // Set the delay timer to allow for next touch
        mainMenuController.delayTimer = 0.1f;

        mainMenuController.clickblocker.gameObject.SetActive(true);
        // At most five real profiles are allowed. At five or more, the too-many notice is shown
        // and the login and back buttons are hidden instead of opening the new-profile panel.
        if (playerManager.userAccountManager.realLocalUsers.Count < 5) {
            instance.closeProfilesUI = true;
            panelNewProfile.GetComponent<Animator>().SetTrigger("OptionsOn");
            // The nickname field is cleared so that a previous entry does not carry over.
            mainMenuController.newProfileNickNameInputField.text = String.Empty;
            mainMenuController.newProfileBackBtn.SetActive(true);
        } else {
            tooManyProfiles.SetActive(true);
            profilesLoginBtn.SetActive(false);
            profilesBackBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the confirmation popup and resets the flag, so the next delete click asks again.
    /// </summary>
    public void onProfileDeleteClickCancel() {
        isAreYouSurePupUpShown = false;
        areYouSurePupUp.SetActive(false);
    }
    /// <summary>
    /// The first call only shows the confirmation popup and the second performs the deletion; the
    /// checks after the if/else run on both calls.
    /// </summary>
    public void onProfileDeleteClick() {
        if (isAreYouSurePupUpShown == false) {
            isAreYouSurePupUpShown = true;
            areYouSurePupUp.SetActive(true);
        } else {
            areYouSurePupUp.SetActive(false);
            isAreYouSurePupUpShown = false;
            Transform[] children = profileListParent.GetComponentsInChildren<Transform>();

            for (int i = 0; i < children.Length; i++) {
                if (!children[i].gameObject.name.Equals(profileListParent.name)) {
                    // Children without a ProfileButtonController, such as a button's own label,
                    // are skipped.
                    if (children[i].gameObject.GetComponent<ProfileButtonController>() == null) { continue; }
                    if (children[i].gameObject.GetComponent<ProfileButtonController>().isSelected()) {
                        // If the selected profile is the logged-in one, the logged user is cleared
                        // so that a replacement is chosen further down.
                        if (children[i].gameObject.GetComponent<ProfileButtonController>().userAccount.nickname.Equals(UserAccountManager.loggedUserA.nickname)) {
                            UserAccountManager.loggedUserA = null;
                        }
                        // data.xml is removed first because Directory.Delete without recursion
                        // only removes an empty folder. Any failure is logged and the in-memory
                        // removal still goes ahead.
                        try {
                            File.Delete(Path.Combine(PlayerManager.savepath, "users/" + children[i].gameObject.GetComponent<ProfileButtonController>().userAccount.nickname + "/data.xml"));
                            System.IO.Directory.Delete(Path.Combine(PlayerManager.savepath, "users/" + children[i].gameObject.GetComponent<ProfileButtonController>().userAccount.nickname + "/"));
                        } catch (Exception e) {
                            Debug.Log(e.ToString());
                        }
                        playerManager.userAccountManager.realLocalUsers.Remove(children[i].gameObject.GetComponent<ProfileButtonController>().userAccount);
                        // The list is rebuilt and then saved, so the UI and the stored profiles
                        // both reflect the removal.
                        refreshProfilesList();
                        playerManager.userAccountManager.SaveRealLocalUserProfiles();
                    }
                }
            }
        }
        // With no profiles left, the saved superuser file and folder are deleted, default profiles
        // are loaded and the new-profile view opens.
        if (playerManager.userAccountManager.realLocalUsers.Count == 0) {
            try {
                File.Delete(Path.Combine(PlayerManager.savepath, "superusers.xml"));
            } catch (Exception e) {
                Debug.Log(e.ToString());
            }
            DeleteDirectory(Path.Combine(PlayerManager.savepath, "superusers"));
            PlayerManager.instance.userAccountManager.LoadDefaultFakeLocalUserProfiles();
            instance.closeProfilesUI = true;
            mainMenuController.showNewProfileView();
            
        } else if (UserAccountManager.loggedUserA == null) {
            // When the deleted profile was the logged-in one, the first remaining profile takes
            // over. Its name and avatar color are shown, and the list is rebuilt so that its
            // toggle is on.
            UserAccountManager.loggedUserA = playerManager.userAccountManager.realLocalUsers [0];
            UserAccountManager.loggedUserA.logged = true;

            mainMenuController.SetCurrentUserName(UserAccountManager.loggedUserA.nickname);
            mainMenuController.buttonProfile.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
            refreshProfilesList();
            playerManager.userAccountManager.SaveRealLocalUserProfiles();
        }
    }
    /// <summary>
    /// Deletes a folder tree depth-first: files are set to Normal attributes so read-only ones can
    /// be deleted, subfolders are emptied recursively, and then the now-empty folder is removed. An
    /// exception, including one for a missing folder, is logged and ends only that level, so parts
    /// of the tree may remain.
    /// </summary>
    public static void DeleteDirectory(string target_dir) {
        try {
            string[] files = System.IO.Directory.GetFiles(target_dir);
            string[] dirs = System.IO.Directory.GetDirectories(target_dir);

            foreach (string file in files) {
                System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                System.IO.File.Delete(file);
            }

            foreach (string dir in dirs) {
                DeleteDirectory(dir);
            }

            System.IO.Directory.Delete(target_dir, false);
        } catch (Exception e) {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Moves the logged state to the selected profile. The previous logged user is flagged off
    /// before the selected button's account replaces it, and every unselected account is flagged
    /// off too. UserAccountManager.loggedUserA must already be set on entry.
    /// </summary>
    public void onProfileLoginClick() {
        // If the delay timer has not been reset to less than zero then return / Ignore the touch
        if (mainMenuController.delayTimer >= 0) { return; }
        // Set the delay timer to allow for next touch
        mainMenuController.delayTimer = 0.2f;

        profiles.GetComponent<Animator>().SetTrigger("OptionsOff");
        mainMenuController.main.GetComponent<Animator>().SetTrigger("Start");
        mainMenuController.panelTitle.GetComponent<Animator>().SetTrigger("Start");

        Transform[] children = profileListParent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (!children[i].gameObject.name.Equals(profileListParent.name))
            {
                if (children[i].gameObject.GetComponent<ProfileButtonController>() == null) { continue; }
                if (children[i].gameObject.GetComponent<ProfileButtonController>().isSelected())
                {
                    UserAccountManager.loggedUserA.logged = false;
                    UserAccountManager.loggedUserA = children[i].gameObject.GetComponent<ProfileButtonController>().userAccount;
                    UserAccountManager.loggedUserA.logged = true;

                    mainMenuController.SetCurrentUserName(UserAccountManager.loggedUserA.nickname);

                    // The seen-list file name is rebuilt from the nickname; when that file exists,
                    // its codes are loaded and applied.
                    UserAccountManager.loggedUserA.seenListFileName = UserAccountManager.loggedUserA.nickname + "sList.dalsarel";
                    if (UserAccount.myFileExist(UserAccountManager.loggedUserA.seenListFileName))
                    {
                        UserAccountManager.loggedUserA.loadSeenCodesList();
                        UserAccountManager.loggedUserA.applySeenTo1080List();
                    }

                    // Profiles are saved inside the loop, once for each selected button.
                    playerManager.userAccountManager.SaveRealLocalUserProfiles();
                }
                else children[i].gameObject.GetComponent<ProfileButtonController>().userAccount.logged = false;
            }
        }
        // The profile button takes the avatar color of whoever is logged in after the loop; if no
        // button was selected, that is still the previous user.
        mainMenuController.buttonProfile.color = AvatarManager.instance.avatarBackgrounds[UserAccountManager.loggedUserA.avatarColorIndex];
    }

    /// <summary>
    /// Reverses openProfilesMenu by firing OptionsOff on the same three animators.
    /// </summary>
    public void onBackClicked()
    {
        // If the delay timer has not been reset to less than zero then return / Ignore the touch
        if (mainMenuController.delayTimer >= 0) { return; }
        // Set the delay timer to allow for next touch
        mainMenuController.delayTimer = 0.2f;

        mainMenuController.main.GetComponent<Animator>().SetTrigger("OptionsOff");
        mainMenuController.panelTitle.GetComponent<Animator>().SetTrigger("OptionsOff");
        profiles.GetComponent<Animator>().SetTrigger("OptionsOff");
    }

    /// <summary>
    /// Closes only the new-profile panel; the profiles list behind it stays open.
    /// </summary>
    public void onNewProfileBackClicked() {
        // If the delay timer has not been reset to less than zero then return / Ignore the touch
        if (mainMenuController.delayTimer >= 0) { return; }
        // Set the delay timer to allow for next touch
        mainMenuController.delayTimer = 0.2f;

        panelNewProfile.GetComponent<Animator>().SetTrigger("OptionsOff");
    }
}
