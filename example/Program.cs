using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game in "Menu" and reads the player's input a line at a time: "OBJECT METHOD" clicks,
/// "hit TAG" sends a collider into the triggers, "wait SECONDS" lets game time run. After each line
/// it prints what a player would see change.
/// </summary>
public static class Program
{
	static Dictionary<string, string> seen;
	static bool quit;

	public static void Main ()
	{
		SceneManager.sceneLoaded += Loaded;
		Application.quitting += () => quit = true;
		SceneManager.LoadScene ("Menu");
		Engine.RunFrame (0);
		Show ();
		for (string line; !quit && (line = Console.ReadLine ()) != null;) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length != 2)
					throw new FormatException ("a line is OBJECT METHOD, hit TAG or wait SECONDS");
				if (words[0] == "hit")
					Scenes.Hit (words[1]);
				else if (words[0] == "wait")
					Scenes.Wait (decimal.Parse (words[1], CultureInfo.InvariantCulture));
				else
					(GameObject.Find (words[0]) ?? throw new ArgumentException ("no object " + words[0] + " is shown")).SendMessage (words[1]);
				Engine.RunFrame (0);
			} catch (Exception e) {
				Console.WriteLine ("cannot: " + e.Message);
			}
			Show ();
		}
		if (quit)
			Console.WriteLine ("the game quits");
	}

	static void Loaded (Scene scene, LoadSceneMode mode)
	{
		if (seen != null)
			Show ();
		Console.WriteLine ("scene " + scene.name);
		Scenes.Build (scene.name);
		if (Scenes.objects.Count == 0)
			Console.WriteLine ("(an empty scene: no script of this game is in it)");
		seen = Describe ();
	}

	static void Show ()
	{
		Dictionary<string, string> now = Describe ();
		foreach (KeyValuePair<string, string> entry in now)
			if (!seen.TryGetValue (entry.Key, out string was) || was != entry.Value)
				Console.WriteLine (entry.Key + " " + entry.Value);
		seen = now;
	}

	/// <summary>What a player can see of each object of the scene, by its path.</summary>
	static Dictionary<string, string> Describe ()
	{
		Dictionary<string, string> state = new Dictionary<string, string> ();
		foreach (GameObject o in Scenes.objects) {
			string path = o.name;
			for (Transform p = o.transform.parent; p != null; p = p.parent)
				path = p.name + "/" + path;
			state[path] = o.activeSelf ? "shown" : "hidden";
			state[path + " at"] = o.transform.position.ToString ();
			state[path + " faces"] = o.transform.forward.ToString ();
			if (o.GetComponent<Text> () is Text text)
				state[path + " text"] = "\"" + text.text + "\"";
			if (o.GetComponent<Button> () is Button button)
				state[path + " button"] = button.interactable ? "on" : "off";
			if (o.GetComponent<MGE_effectCaster> () is MGE_effectCaster caster)
				state[path + " effect caster"] = caster.enabled ? "on" : "off";
			if (o.GetComponent<Animation> () is Animation animation && animation.IsPlaying ("Blinko"))
				state[path + " plays"] = "Blinko";
		}
		return state;
	}
}
