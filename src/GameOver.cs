/*
 * Shows the result screen based on the GameOver pref. MissionCompleted shows the completed panel
 * and may unlock the next episode, while Crashed shows the failed panel with zero earnings. The
 * Next button becomes usable once a later episode is unlocked, and the remaining buttons load the
 * temp scene or the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	
	public GameObject Loading;
	public Button Next;
	public Text _Total_Earning;
	public Text Earning;
	public GameObject _Episode_Completed;
	public GameObject _Episode_Failed;
	void Awake()
	{
	}

	void Start () {

	if (PlayerPrefs.GetString("GameOver") == "MissionCompleted") 
		{
			_Episode_Completed.SetActive (true);
			// Only clearing the newest unlocked episode unlocks another, capped at 20. For
			// example, Unlocked 4 with Current 4 becomes 5, while replaying episode 2 changes
			// nothing.
			if (PlayerPrefs.GetInt ("UnlockedEpisodes") == PlayerPrefs.GetInt ("CurrentEpisode")) {
				if (PlayerPrefs.GetInt ("UnlockedEpisodes") < 20) {
					PlayerPrefs.SetInt ("UnlockedEpisodes", PlayerPrefs.GetInt ("UnlockedEpisodes") + 1);
					Next.GetComponent<Button> ().interactable = true;
				}
			}
		}
		else if(PlayerPrefs.GetString("GameOver") == "Crashed") 
		{
			_Episode_Failed.SetActive (true);
			Earning.text = "0";
		}

		// Also covers replays of older episodes, and after the increment above this is already
		// true for the episode just cleared.
		if (PlayerPrefs.GetInt ("UnlockedEpisodes") > PlayerPrefs.GetInt ("CurrentEpisode")) {
				Next.GetComponent<Button>().interactable = true; 
		}


		_Total_Earning.text = PlayerPrefs.GetInt ("TotalEarning").ToString();
		if (PlayerPrefs.GetString ("GameOver") != "Crashed") {
			Earning.text = PlayerPrefs.GetInt ("Earning").ToString();
		}
		// The stored counter rises by one on every run of Start, whichever branch is taken.
		if ((PlayerPrefs.GetInt ("unityAd") % 3) == 0) {
			PlayerPrefs.SetInt ("unityAd", PlayerPrefs.GetInt ("unityAd")+1);
		} else {
			PlayerPrefs.SetInt ("unityAd", PlayerPrefs.GetInt ("unityAd")+1);
		}
	}

	public void Menu()
	{
		Loading.SetActive (true);
		SceneManager.LoadScene ("Menu");
	}
	public void Restart()
	{
		Loading.SetActive (true);
		SceneManager.LoadScene ("temp");
	}
	public void _Next_Episode()
	{
		Loading.SetActive (true);
		// Advances the stored episode number, then reloads the temp scene.
		PlayerPrefs.SetInt ("CurrentEpisode",PlayerPrefs.GetInt ("CurrentEpisode")+1);
		SceneManager.LoadScene ("temp");
	}
	IEnumerator Load_Episode1()
	{
		Application.LoadLevelAsync ("Episode1");
		yield return true;
	}
	IEnumerator Load_Menu()
	{
		Application.LoadLevelAsync ("Menu");
		yield return true;
	}

}
