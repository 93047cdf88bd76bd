/*
 * Records a crash when a collider tagged Underside enters this trigger, then loads GameOver to
 * show it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LimitOut : MonoBehaviour {

	private void OnTriggerEnter(Collider col)
	{if (col.GetComponent<Collider> ().tag == "Underside") {
			PlayerPrefs.SetString ("GameOver", "Crashed");
			Application.LoadLevelAsync("GameOver");
				}
	}
}
