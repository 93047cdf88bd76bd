/*
 * Lets the player page through cars held as children of Container and confirm one. NextButton and
 * PreviousButton move index and swap which child is visible, and Next stores that index as Auto
 * before loading EpisodeSelection asynchronously. Buy_Or_NotBough shows the car's stored price and
 * enables Next when its ownership key is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MySelectionScript : MonoBehaviour {

	public Text AutoPrice;
	int index;
	public GameObject Container;
	public Button _Next;
	public GameObject _Buy;



	void Start () {
		// Writes to Select rather than Auto, and index is 0 at this point.
		PlayerPrefs.SetInt ("Select", index);
	}

	public void NextButton()
	{
		if (index < Container.transform.childCount - 1) {
			if (index > -1)
				Container.transform.GetChild (index).gameObject.SetActive (false);
			index = index + 1;
			Container.transform.GetChild (index).gameObject.SetActive (true);
			
		}
	}
	
	public void PreviousButton()
	{	Debug.Log ("test");
		if(index>=1 )
		{ 	if(index<Container.transform.childCount)
			
				Container.transform.GetChild(index).gameObject.SetActive(false);
			
			
			
			index=index-1;
			
			Container.transform.GetChild(index).gameObject.SetActive(true);
		}
	}
	public void Next()
	{
		PlayerPrefs.SetInt ("Auto", index);
		StartCoroutine ("Load_Next");
	}
	IEnumerator Load_Next()
	{
		yield return SceneManager.LoadSceneAsync ("EpisodeSelection");
	}
	public void Buy_Or_NotBough()
	{
		AutoPrice.text = PlayerPrefs.GetInt ("Cost" + Container.transform.GetChild (index).name).ToString ();
		// Uses the same name-plus-index ownership key as the garage, and nothing here disables
		// Next, so it stays enabled once set.
		if (PlayerPrefs.GetInt (Container.transform.GetChild (index).name + index.ToString ()) == 1) {
			_Next.interactable = true;
		}


	}
}
