/*
 * Quit closes the running application; Application.Quit does nothing inside the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exit : MonoBehaviour {
	public void Quit () {
		Application.Quit ();
	}
}
