/*
 * Tracks the helicopter's health and switches on enemy attack effects as it flies into tagged
 * trigger zones. OnTriggerEnter reacts to the tag of the collider it enters. Zone tags enable the
 * MGE_effectCaster component on fixed groups of enemy objects, and a "rocket" hit lowers
 * helicopterHealth by 10. Update checks that health every frame, and once it reaches zero it shows
 * the destroyed helicopter and schedules gameover, which loads the GameOver scene 1.5 seconds
 * later.
 */
using UnityEngine;

public class FireTheGun1 : MonoBehaviour
{
	/// <summary>
	/// Stays inactive until health runs out, then Update activates it as the destroyed view.
	/// </summary>
	public GameObject helidestroy;

	/// <summary>
	/// Enemies are assigned in the Inspector. Each trigger tag below picks its own fixed subset,
	/// and one object, such as enemy4, enemy25 or enemy26, can belong to several subsets.
	/// </summary>
	public GameObject enemy;
	public GameObject enemy1;
	public GameObject enemy2;
	public GameObject enemy3;
	public GameObject enemy4;
	public GameObject enemy5;
	public GameObject enemy6;
	public GameObject enemy7;
	public GameObject enemy8;
	public GameObject enemy9;
	public GameObject enemy10;
	public GameObject enemy11;
	public GameObject enemy12;
	public GameObject enemy13;
	public GameObject enemy14;
	public GameObject enemy15;
	public GameObject enemy16;
	public GameObject enemy17;
	public GameObject enemy18;
	public GameObject enemy19;
	public GameObject enemy20;
	public GameObject enemy21;
	public GameObject enemy22;
	public GameObject enemy23;
	public GameObject enemy24;
	public GameObject enemy25;
	public GameObject enemy26;
	public GameObject enemy27;
	public GameObject enemy28;
	public GameObject enemy29;
	public GameObject enemy30;
	public GameObject enemy31;
	public GameObject enemy32;
	public GameObject enemy33;
	public GameObject enemy34;

	public GameObject carenemy;
	public GameObject carenemy2;

	/// <summary>
	/// Starts at whatever the Inspector sets, and each rocket removes 10, so a value of 100
	/// survives nine hits and reaches zero on the tenth.
	/// </summary>
	public int helicopterHealth;
	/// <summary>
	/// Latches the death sequence so that SetActive and Invoke run once rather than on every later
	/// frame.
	/// </summary>
	bool isGameOver;

	void Update ()
	{
		if (!isGameOver && helicopterHealth <= 0) {
			// Clamps a negative value to zero; for example, 5 health minus a 10-point rocket gives
			// -5, which becomes 0.
			helicopterHealth = 0;
			isGameOver = true;

			helidestroy.gameObject.SetActive (true);
			// Calls gameover by name after a delay, which gives the destroyed view 1.5 seconds on
			// screen before the scene changes.
			Invoke ("gameover", 1.5f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// A collider has a single tag, so at most one of these separate if blocks matches on each
		// enter.
		if (col.tag == "ene") {
			// Setting enabled to true on a component that is already enabled changes nothing, so
			// entering the same zone again has no further effect.
			enemy.GetComponent<MGE_effectCaster>().enabled = true;
			enemy1.GetComponent<MGE_effectCaster>().enabled = true;
			enemy2.GetComponent<MGE_effectCaster>().enabled = true;
			enemy4.GetComponent<MGE_effectCaster>().enabled = true;
			enemy5.GetComponent<MGE_effectCaster>().enabled = true;
			enemy6.GetComponent<MGE_effectCaster>().enabled = true;
			enemy8.GetComponent<MGE_effectCaster>().enabled = true;
		}


		if (col.tag == "rocket") 
		{
			// There is no lower bound here; Update clamps the value to zero on the next frame.
			helicopterHealth -= 10;
		}

		if (col.tag == "carfiring") {
			carenemy.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "carfiring2") {
			carenemy2.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "ene2") {
			enemy4.GetComponent<MGE_effectCaster>().enabled = true;
			enemy20.GetComponent<MGE_effectCaster>().enabled = true;
			enemy21.GetComponent<MGE_effectCaster>().enabled = true;
			enemy25.GetComponent<MGE_effectCaster>().enabled = true;
			enemy27.GetComponent<MGE_effectCaster>().enabled = true;
			enemy28.GetComponent<MGE_effectCaster>().enabled = true;
			enemy33.GetComponent<MGE_effectCaster>().enabled = true;
			enemy34.GetComponent<MGE_effectCaster>().enabled = true;

		}
		if (col.tag == "ene3") {
			enemy13.GetComponent<MGE_effectCaster>().enabled = true;
			enemy14.GetComponent<MGE_effectCaster>().enabled = true;
			enemy15.GetComponent<MGE_effectCaster>().enabled = true;
			enemy16.GetComponent<MGE_effectCaster>().enabled = true;
			enemy17.GetComponent<MGE_effectCaster>().enabled = true;

			enemy26.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "ene4") {
			enemy18.GetComponent<MGE_effectCaster>().enabled = true;
			enemy26.GetComponent<MGE_effectCaster>().enabled = true;
			enemy30.GetComponent<MGE_effectCaster>().enabled = true;
			enemy31.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "ene5") {
			enemy19.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "ene6") {
			enemy9.GetComponent<MGE_effectCaster>().enabled = true;
			enemy10.GetComponent<MGE_effectCaster>().enabled = true;
		}
		if (col.tag == "ene7") {
			enemy22.GetComponent<MGE_effectCaster>().enabled = true;
			enemy23.GetComponent<MGE_effectCaster>().enabled = true;
			enemy24.GetComponent<MGE_effectCaster>().enabled = true;
			enemy25.GetComponent<MGE_effectCaster>().enabled = true;
		}
	}

	void gameover()
	{
		// Loads the scene by name, so a scene called GameOver must be in the build settings.
		Application.LoadLevel ("GameOver");
	}
}
