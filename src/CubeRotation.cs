/*
 * Adds 4, 2 and 1 degrees to x, y and z every frame, so the turning speed follows the frame rate.
 */
using UnityEngine;

public class CubeRotation : MonoBehaviour {
	
	void Update () {
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x+4, gameObject.transform.eulerAngles.y+2, gameObject.transform.eulerAngles.z+1);
	}
}
