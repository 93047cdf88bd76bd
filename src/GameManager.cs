/*
 * Sets up a ride scene and handles its pause and exit buttons. Start activates the car whose index
 * is stored in the "Auto" pref, moves it onto a spawn point among _Limos' children, opens one of
 * ten pickup stops and aims the LookTar pointer at it. Set_Drop_Stop later does the same for a
 * drop stop. The pause state is mirrored in the "pausemenu" pref alongside Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public GameObject _Pickup_Stops;
	public GameObject _Drop_Stops;
	private int _Station_Pickup_Flag;
	private int _Station_Drop_Flag;
	public GameObject _Pause_Screen;
	public GameObject Loading;
	public TimeScript StopTime;
	public GameObject _Limos;
	int location;
	void Awake()
	{
		// Cleared in Awake, before any Start runs, so a paused flag left by an earlier scene does
		// not carry over.
		PlayerPrefs.SetInt ("pausemenu", 0);

	}

	void Start () {
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).gameObject.SetActive (true);
		StopTime = FindObjectOfType<TimeScript> ();
		// Cleared so that GameOver sees no result unless something in this scene writes one, such
		// as LimitOut writing Crashed.
		PlayerPrefs.SetString ("GameOver", string.Empty);
		PlayerPrefs.SetFloat ("race", 0);
		Random.seed = Random.Range (15, 255);
		

		// The int overload of Random.Range excludes its maximum, so this gives 0 to 9 and the
		// stops object needs at least ten children.
		_Station_Pickup_Flag = Random.Range (0, 10);
		_Pickup_Stops.transform.GetChild (_Station_Pickup_Flag).gameObject.SetActive (true);
		// The arrow targets child 3 of the chosen pickup stop, whereas the drop stop uses child 4.
		FindObjectOfType<LookTar> ()._Tar = _Pickup_Stops.transform.GetChild (_Station_Pickup_Flag).transform.GetChild (3).transform;
		// Gives 3, 4 or 5; the _Limos child at that index supplies the position and rotation that
		// the selected car copies.
		location=Random.Range(3,6);
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).transform.position = _Limos.transform.GetChild (location).transform.position;
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).transform.rotation = _Limos.transform.GetChild (location).transform.rotation;
	}
	public void Set_Drop_Stop()
	{
		Random.seed = Random.Range (15, 255);
		_Station_Drop_Flag = Random.Range (0, 10);
		_Drop_Stops.transform.GetChild (_Station_Drop_Flag).gameObject.SetActive (true);
		_Drop_Stops.transform.GetChild (_Station_Drop_Flag).gameObject.SetActive (true);
		FindObjectOfType<LookTar> ()._Tar = _Drop_Stops.transform.GetChild (_Station_Drop_Flag).transform.GetChild (4).transform;
	}
	public void _Pause()
	{
		// A timeScale of 0 freezes physics and scaled time, and the value persists across scene
		// loads, which is why every exit button below sets it back to 1.
		Time.timeScale = 0;
		PlayerPrefs.SetInt ("pausemenu", 1);
		_Pause_Screen.SetActive (true);
	}

	public void _Continue()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("pausemenu", 0);
		_Pause_Screen.SetActive (false);

	}
	public void _Restart()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("pausemenu", 1);
		Loading.SetActive (true);
		SceneManager.LoadScene ("temp");
	}
	public void _Menu()
	{
		Time.timeScale = 1;
		Loading.SetActive (true);
		StartCoroutine ("Load_Menu");
	}
	IEnumerator Load_Menu()
	{
		yield return SceneManager.LoadSceneAsync ("Menu");
	}
	IEnumerator Load_Restart()
	{
		yield return SceneManager.LoadSceneAsync ("Episode1");
	}
}
