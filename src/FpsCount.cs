using UnityEngine;
using UnityEngine.UI;

public class FpsCount : MonoBehaviour {
	private float deltaTime = 0.0f;
	public Text fpsShow;
	
	void Update () {
		// This is a moving average: each frame moves 10% toward the latest frame time, which
		// smooths out spikes.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	/// <summary>
	/// The text refreshes at the fixed timestep rate, not once per rendered frame.
	/// </summary>
	void FixedUpdate () {
		// No frame has been timed yet before the first Update.
		if (deltaTime == 0) return;
		if (PlayerManager.instance != null)
		{
			if(PlayerManager.instance.showFPS)
			{
				fpsShow.enabled = true;
				fpsShow.color = Color.white;
				// For example, an average of 0.02 s shows 50.
				float shownFps = Mathf.RoundToInt(1.0f / deltaTime);
				fpsShow.text = shownFps.ToString();
			}
			else
			{
				//don't show but process
				Color c = Color.white;
				c.a = (2f/255f); //2 is the minimum alpha to correctly calculate fps
				fpsShow.color = c;
				float fps = 1.0f / deltaTime;
				fps = Mathf.RoundToInt(fps);
				fpsShow.text = fps.ToString();
			}
		}
		else
		{
			fpsShow.enabled = false;
		}

	}
}
