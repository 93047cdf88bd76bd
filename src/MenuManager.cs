/*
 * Handles the main menu buttons: Play shows the loading panel and loads the Garage scene, More
 * Games opens an external web page, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;


	public class MenuManager : MonoBehaviour {
	public GameObject _Loading;

	
	void Start () {
	
	}
	
	public void Play_Button()
	{
		_Loading.SetActive (true);
       SceneManager.LoadScene ("Garage");
	}
	IEnumerator Load_Garage()
	{
		yield return SceneManager.LoadSceneAsync ("Garage");
	}
	public void More_Games_Button()
	{
		Application.OpenURL("https://itunes.apple.com/us/developer/example-developer/id0000000000");
	}

	public void Game_Quit()
	{
		Application.Quit ();
	}
}
