/*
 * DestroyObject removes the GameObject this component is attached to.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour {

	public void DestroyObject () {
		Destroy (this.gameObject);
	}
}
