/*
 * Runs the garage, where the player browses cars held as children of _Container, buys them with
 * stored earnings and picks one to drive. N and P step index through the children, hiding the old
 * car and showing the new one. Each step then calls Bought_Or_Not_Check to refresh the price text
 * and the Buy and Next buttons. Ownership and prices live in PlayerPrefs under keys built from the
 * child's name, and Next saves the chosen index as "Auto".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Garage_Manager : MonoBehaviour {

	public GameObject cameraclose;
	public GameObject _Loading;
	int index ;
	public GameObject _Buy;
	public GameObject _Next;
	public Text _TotalEarning;
	public Text _Curent_Auto_Price;
	public GameObject _Container;
	public GameObject _Specs;
	public Material _BusBodyMat;
	public Material _Mat1;
	public Material _Mat2;
	public Material _Mat3;

	void Start () {
		// Marks a starter car as owned; this matches Bought_Or_Not_Check's name-plus-index key
		// only when child 0 is named AutoMobile0.
		PlayerPrefs.SetInt("AutoMobile00",1);
		// index is still 0 here, so the first car is the default selection.
		PlayerPrefs.SetInt ("Auto", index);
		_TotalEarning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();
		// Runs once per install, because the flag reads 0 until it is set just below.
		if (PlayerPrefs.GetInt ("StartedFirstTime") == 0) 
		{
			PlayerPrefs.SetInt ("StartedFirstTime", 1);



			// Starts at 1 so the first car stays free, while every other car gets 3000 added to
			// its stored cost; an unset cost of 0, for example, becomes 3000.
			for (int i = 1; i < _Container.transform.childCount; i++) {
				PlayerPrefs.SetInt ("Cost" + _Container.transform.GetChild (i).name,
				                   PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (i).name) + 3000);
				Debug.Log (PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (i).name));
			}
		}
		Bought_Or_Not_Check ();
	}
	public void WatchThis()
	{
		// Adds 500 to stored earnings without refreshing the _TotalEarning text.
		PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") + 500);
	}
	
	public void N()
	{
		// Stops at the last child, so with 5 cars index goes no higher than 4.
		if (index < _Container.transform.childCount - 1) {
			if (index > -1)
				_Container.transform.GetChild (index).gameObject.SetActive (false);
			index = index + 1;
			_Container.transform.GetChild (index).gameObject.SetActive (true);
			Bought_Or_Not_Check();

		}
	}
	
	public void P()
	{
		if(index>=1 )
		{ 	if(index<_Container.transform.childCount)
			
				_Container.transform.GetChild(index).gameObject.SetActive(false);
			
			
			
			index=index-1;
			
			_Container.transform.GetChild(index).gameObject.SetActive(true);
			
			Bought_Or_Not_Check();
		}
	}
	
	IEnumerator Load_Back_Menu()
	{
		yield return SceneManager.LoadSceneAsync ("Menu");
	}
	public void Back()
	{
		_Loading.SetActive (true);
		cameraclose.SetActive(false);
		SceneManager.LoadScene ("Menu");
	}

	IEnumerator Load_Next()
	{
		yield return SceneManager.LoadSceneAsync ("EpisodeSelection");
	}
	public void Next()
	{
		_Loading.SetActive (true);
		cameraclose.SetActive(false);
		PlayerPrefs.SetInt ("Auto", index);
		SceneManager.LoadScene ("EpisodeSelection");
	}
	public void Bought_Or_Not_Check()
	{
		_Curent_Auto_Price.text = PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name).ToString ();
		// The ownership key is the child's name followed by its index; for example, a child named
		// Bus at index 2 gives the key Bus2.
		if (PlayerPrefs.GetInt (_Container.transform.GetChild (index).name + index.ToString ()) == 1) {
			_Next.GetComponent<Button> ().interactable = true;
			_Curent_Auto_Price.text = string.Empty;
			_Buy.SetActive (false);
		} else {
			_Next.GetComponent<Button> ().interactable = false;
			_Buy.SetActive (true);
		}
}
	public void _Buy_Auto()
	{
		// The purchase happens only when earnings cover the cost; otherwise nothing changes.
		if (PlayerPrefs.GetInt ("TotalEarning") >= PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name)) {
			PlayerPrefs.SetInt ("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name));
			_TotalEarning.text=PlayerPrefs.GetInt("TotalEarning").ToString();
			_TotalEarning.transform.GetComponent<Animation>().CrossFade("Blinko");
			// Writes the same key that Bought_Or_Not_Check reads, so the car stays owned in later
			// sessions.
			PlayerPrefs.SetInt (_Container.transform.GetChild (index).name + index.ToString (), 1);
			_Curent_Auto_Price.text = string.Empty;
			_Buy.SetActive (false);
			_Next.GetComponent<Button> ().interactable = true;
		}
	}
}
