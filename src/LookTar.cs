/*
 * Turns this object every frame to face _Tar, which GameManager sets to the current stop.
 */
using UnityEngine;

public class LookTar : MonoBehaviour {

	public Transform _Tar;

	void Start () {
		
	}
	

	void Update () {
		transform.LookAt (_Tar);
	}
}
