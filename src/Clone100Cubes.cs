/*
 * Spawns eight cube copies at start; for example, i = 7 is placed at (70, 700, 7).
 */
using UnityEngine;

public class Clone100Cubes : MonoBehaviour {
	public GameObject cube;
	void Start () {
		for (int i=0; i<8;i++)
		{
			GameObject pom = Instantiate(cube);
			pom.transform.position = new Vector3(i*10, i*100, i);
		}
	}
}
