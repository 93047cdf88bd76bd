/*
 * Drives the level selection screen. N and P page through _Container's children one at a time.
 * Each levelN button shows the loading panel and starts a coroutine that waits two seconds before
 * loading a FreeRide scene. Levels 1 to 4 load FreeRide through FreeRide3, and levels 5 to 11
 * reuse FreeRide1, FreeRide2 or FreeRide3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour {
	public GameObject loading;
	public GameObject _Container;
	/// <summary>
	/// Starts at 0, so child 0 is treated as the page already visible.
	/// </summary>
	int index; 

	void Start () {

	}
	void Update () {
	}
	public void N()
	{
		// Paging stops at the last child, and the index > -1 test always holds because index never
		// drops below 0.
		if (index < _Container.transform.childCount - 1) {
			if (index > -1)
				_Container.transform.GetChild (index).gameObject.SetActive (false);
			index = index + 1;
			_Container.transform.GetChild (index).gameObject.SetActive (true);
			
		}
	}
	
	public void P()
	{
		// Page 0 is the lower limit, so pressing back there does nothing.
		if(index>=1 )
		{ 	if(index<_Container.transform.childCount)
			
				_Container.transform.GetChild(index).gameObject.SetActive(false);
			index=index-1;

			_Container.transform.GetChild(index).gameObject.SetActive(true);
		}
	}

	public void level1()
	{
		loading.gameObject.SetActive (true);
		// The coroutine is started by its name string, so that string must match the method name
		// exactly.
		StartCoroutine ("FreeRide_next");

	}
	IEnumerator FreeRide_next()
	{
        // WaitForSeconds counts scaled time, so this wait only ends while Time.timeScale is above
        // zero.
        yield return new WaitForSeconds(2.0f);
				// The loading panel stays on screen until this call replaces the scene.
				Application.LoadLevel ("FreeRide");
	}
	public void level2()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide1_next");
	}
	IEnumerator FreeRide1_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide1");
	}
	public void level3()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide2_next");
	}
	IEnumerator FreeRide2_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide2");
	}
	public void level4()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide3_next");
	}
	IEnumerator FreeRide3_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide3");
	}
	public void level5()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide4_next");
	}
	IEnumerator FreeRide4_next()
	{
        yield return new WaitForSeconds(2.0f);
				// Level 5 reuses the FreeRide2 scene.
				Application.LoadLevel ("FreeRide2");
	}
	public void level6()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide5_next");
	}
	IEnumerator FreeRide5_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide3");
	}
	public void level7()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide6_next");
	}
	IEnumerator FreeRide6_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide2");
	}
	public void level8()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide7_next");
	}
	IEnumerator FreeRide7_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide1");
	}
	public void level9()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide8_next");
	}
	IEnumerator FreeRide8_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide3");
	}
	public void level10()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide9_next");
	}
	IEnumerator FreeRide9_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide1");
	}
	public void level11()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine ("FreeRide10_next");
	}
	IEnumerator FreeRide10_next()
	{
        yield return new WaitForSeconds(2.0f);
				Application.LoadLevel ("FreeRide3");
	}

	public void back_button()
	{
		// Loads the menu at once, without the loading panel or the delay that the level buttons
		// use.
		SceneManager.LoadScene ("Menu");

	}

}
