/*
 * AvatarPosition moves the background highlight to this avatar's local position.
 */
using UnityEngine;

public class ChooseAvatar : MonoBehaviour {

	public RectTransform bgcolor;

	public void AvatarPosition () {
		bgcolor.localPosition = GetComponent<RectTransform>().localPosition;

	}
}
