/*
 * Loads the scene at build index 1, then shows the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour
{

    public GameObject loadingScreen;

    public void LoadLvl()
    {
        SceneManager.LoadScene(1);
        loadingScreen.SetActive(true);
    }

}
