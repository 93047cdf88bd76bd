using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part that the scene files and the physics would do: builds the objects of each scene
/// a script loads, hands trigger hits to the scripts and runs the frames of game time.
/// </summary>
public static class Scenes
{
	public static List<GameObject> objects = new List<GameObject> ();

	/// <summary>
	/// The object that holds a script is named after it, and the objects that fill its fields are its
	/// children, named after those fields. A scene that holds none of the scripts is left empty.
	/// </summary>
	public static void Build (string scene)
	{
		objects = new List<GameObject> ();
		switch (scene) {
		case "Menu":
			MenuManager menu = Script<MenuManager> ();
			menu._Loading = Make ("_Loading", menu.transform, false);
			break;
		case "Garage":
			Garage_Manager garage = Script<Garage_Manager> ();
			Transform g = garage.transform;
			garage._Container = Container ("_Container", g, "AutoMobile", 3, true);
			garage._Buy = Make ("_Buy", g, true);
			garage._Next = Make ("_Next", g, true);
			garage._Next.AddComponent<Button> ();
			garage.cameraclose = Make ("cameraclose", g, true);
			garage._Loading = Make ("_Loading", g, false);
			garage._Curent_Auto_Price = Make ("_Curent_Auto_Price", g, true).AddComponent<Text> ();
			garage._TotalEarning = Make ("_TotalEarning", g, true).AddComponent<Text> ();
			garage._TotalEarning.gameObject.AddComponent<Animation> ();
			MySelectionScript selection = Script<MySelectionScript> ();
			Transform s = selection.transform;
			selection.Container = Container ("Container", s, "AutoMobile", 3, true);
			selection.AutoPrice = Make ("AutoPrice", s, true).AddComponent<Text> ();
			selection._Next = Make ("_Next", s, true).AddComponent<Button> ();
			selection._Buy = Make ("_Buy", s, true);
			break;
		case "EpisodeSelection":
			LevelSelectionManager levels = Script<LevelSelectionManager> ();
			levels.loading = Make ("loading", levels.transform, false);
			levels._Container = Container ("_Container", levels.transform, "Page", 3, true);
			break;
		case "FreeRide": case "FreeRide1": case "FreeRide2": case "FreeRide3":
			Ride ();
			break;
		case "GameOver":
			GameOver over = Script<GameOver> ();
			Transform o = over.transform;
			over.Loading = Make ("Loading", o, false);
			over._Episode_Completed = Make ("_Episode_Completed", o, false);
			over._Episode_Failed = Make ("_Episode_Failed", o, false);
			over._Total_Earning = Make ("_Total_Earning", o, true).AddComponent<Text> ();
			over.Earning = Make ("Earning", o, true).AddComponent<Text> ();
			over.Next = Make ("Next", o, true).AddComponent<Button> ();
			over.Next.interactable = false;
			break;
		}
	}

	static void Ride ()
	{
		GameManager game = Script<GameManager> ();
		Transform t = game.transform;
		game._Pickup_Stops = Stops ("_Pickup_Stops", t, "Pickup", 4, 20);
		game._Drop_Stops = Stops ("_Drop_Stops", t, "Drop", 5, -20);
		game._Pause_Screen = Make ("_Pause_Screen", t, false);
		game.Loading = Make ("Loading", t, false);
		// Three vehicles in the garage's order, hidden until GameManager shows the saved one, then
		// three spawn points at different places, each facing another way.
		game._Limos = Container ("_Limos", t, "AutoMobile", 3, false);
		for (int i = 3; i < 6; i++) {
			Transform spawn = Make ("Spawn" + i, game._Limos.transform, false).transform;
			spawn.position = new Vector3 (100 * i - 400, 0, 30 * i);
			spawn.rotation = Quaternion.LookRotation (new Vector3 (i - 4, 0, i == 4 ? -1 : 0));
		}
		Script<TimeScript> ();
		Script<LookTar> ().transform.position = new Vector3 (0, 1, 0);
		Script<LimitOut> ();
		FireTheGun1 heli = Script<FireTheGun1> ();
		heli.helicopterHealth = 100;
		heli.helidestroy = Make ("helidestroy", heli.transform, false);
		// The 35 enemies and 2 enemy cars, each with its effect caster switched off.
		foreach (FieldInfo field in typeof (FireTheGun1).GetFields ())
			if (field.FieldType == typeof (GameObject) && field.GetValue (heli) == null) {
				GameObject enemy = Make (field.Name, heli.transform, true);
				enemy.AddComponent<MGE_effectCaster> ().enabled = false;
				field.SetValue (heli, enemy);
			}
	}

	static GameObject Make (string name, Transform parent, bool shown)
	{
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.SetParent (parent);
		o.SetActive (shown);
		objects.Add (o);
		return o;
	}

	static T Script<T> () where T : MonoBehaviour, new ()
	{
		return Make (typeof (T).Name, null, true).AddComponent<T> ();
	}

	static GameObject Container (string name, Transform parent, string child, int count, bool firstShown)
	{
		GameObject container = Make (name, parent, true);
		for (int i = 0; i < count; i++)
			Make (child + i, container.transform, firstShown && i == 0);
		return container;
	}

	/// <summary>Ten hidden stops, each with its parts at places of their own.</summary>
	static GameObject Stops (string name, Transform parent, string stop, int parts, float z)
	{
		GameObject stops = Container (name, parent, stop, 10, false);
		for (int i = 0; i < 10; i++)
			for (int c = 0; c < parts; c++)
				Make (stop + i + "." + c, stops.transform.GetChild (i), true).transform.position = new Vector3 (10 * i - 45, c, z);
		return stops;
	}

	/// <summary>A collider tagged so enters the triggers: OnTriggerEnter of each script that has one.</summary>
	public static void Hit (string tag)
	{
		Collider col = new GameObject (tag) { tag = tag }.AddComponent<Collider> ();
		List<GameObject> scene = objects;
		foreach (GameObject o in scene.ToArray ())
			if (objects == scene)
				o.SendMessage ("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Frames of 0.02 s for that much game time.</summary>
	public static void Wait (decimal seconds)
	{
		for (decimal t = 0; t < seconds; t += 0.02m)
			Engine.RunFrame (0.02f);
	}
}
