/*
 * Each setActive call flips a pause flag and shows text while paused, hiding it again on the next
 * call.
 */
using UnityEngine;

public class PauseTest : MonoBehaviour {

    public GameObject text;
    private bool pause = false;

	public void setActive()
    {
        if (!pause)
        {
            pause = true;
            text.SetActive(true);
        }
        else
        {
            pause = false;
            text.SetActive(false);
        }
    }
}
