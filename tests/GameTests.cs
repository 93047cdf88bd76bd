/*
 * Drives the game's scripts through the scenes that Scenes.Build makes, one xUnit fact per
 * behaviour, and checks saved prefs, shown objects and the active scene name. Every load, whether
 * a fact or a script asks for it, goes through the sceneLoaded handler hooked once in the static
 * constructor. Each fact starts from empty prefs and normal time, opens a scene with Open, and
 * then acts as a player would: it calls button methods directly or by SendMessage, sends trigger
 * hits with Scenes.Hit, and lets game time pass with Scenes.Wait or Engine.RunFrame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's stand-in keeps its state (scene, time, prefs) in statics.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The jobs of ../shared/jobs.md, each through the scenes that the start builds.</summary>
public class GameTests
{
	/// <summary>
	/// A static constructor runs once per type, so the handler is added only once for the whole
	/// run; adding it per instance would build every scene again for each earlier fact.
	/// </summary>
	static GameTests ()
	{
		SceneManager.sceneLoaded += (scene, mode) => Scenes.Build (scene.name);
	}

	// Each test starts on a phone that has never run the game.
	public GameTests ()
	{
		// Clears the in-memory prefs and deletes playerprefs.txt, so values saved by an earlier
		// fact or an earlier run of the example can't leak in.
		PlayerPrefs.DeleteAll ();
		// Time.timeScale is static: a fact that stops on a failed assert after _Pause would leave
		// it at 0, and every WaitForSeconds after that would never end.
		Time.timeScale = 1;
	}

	/// <summary>Loads the scene, runs its first frame and returns its script of that type.</summary>
	static T Open<T> (string scene) where T : MonoBehaviour
	{
		SceneManager.LoadScene (scene);
		// A zero-length frame calls Awake and Start on each new script and one Update without
		// moving Time.now, so what the scripts set up on start is ready for the asserts.
		Engine.RunFrame (0);
		// Returns the first such script on an active object of the loaded scene, or null when the
		// scene builds none, as with "temp".
		return Object.FindObjectOfType<T> ();
	}

	/// <summary>
	/// LoadScene sets the active scene at once, so reading this right after a button call shows
	/// where that call went.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene ().name;

	/// <summary>The names of the shown children, which browsing keeps to one.</summary>
	static string Shown (GameObject container)
	{
		// Keeps children in the order they were parented and tests their own activeSelf; for
		// example, AutoMobile0..2 with only AutoMobile1 active gives "AutoMobile1", while two
		// shown would give "AutoMobile0 AutoMobile2", so an equality assert also proves only one
		// is shown.
		return string.Join (" ", Enumerable.Range (0, container.transform.childCount).Select (container.transform.GetChild).Where (c => c.gameObject.activeSelf).Select (c => c.name));
	}

	static void Faces (Transform pointer, Transform target)
	{
		// The direction is normalized, so only the angle counts; a pointer sitting on its target
		// gives a zero vector, whose normalizing yields NaN, and then the assert fails.
		Vector3 want = (target.position - pointer.position).normalized, got = pointer.forward;
		// The sum of the absolute component differences must stay under 1e-4; the message prints
		// both vectors to one decimal.
		Assert.True (MathF.Abs (want.x - got.x) + MathF.Abs (want.y - got.y) + MathF.Abs (want.z - got.z) < 1e-4f, want + " " + got);
	}

	[Fact]
	public void MenuPlayShowsLoadingAndOpensGarage ()
	{
		GameObject loading = Open<MenuManager> ("Menu")._Loading;
		// Find matches the object that Script made, named after its type; with the default option,
		// SendMessage throws MissingMethodException if no script there has Play_Button.
		GameObject.Find ("MenuManager").SendMessage ("Play_Button");
		// The reference was taken before the load; the old object is only flagged destroyed, so
		// its flag can still be read.
		Assert.True (loading.activeSelf);
		Assert.Equal ("Garage", Scene);
	}

	[Fact]
	public void MenuMoreGamesOpensTheStorePage ()
	{
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter ();
		// Captures what OpenURL prints; the writer is put back before the assert, so later output
		// still reaches the console.
		Console.SetOut (printed);
		Open<MenuManager> ("Menu").More_Games_Button ();
		Console.SetOut (output);
		Assert.StartsWith ("open https://", printed.ToString ());
	}

	[Fact]
	public void MenuQuitQuitsTheGame ()
	{
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		Open<MenuManager> ("Menu").Game_Quit ();
		// Unsubscribed so this fact's flag is not set again by quits in later facts.
		Application.quitting -= quitting;
		Assert.True (quit);
	}

	[Fact]
	public void GarageOpensWithFirstLaunchPricesAndTheFreeVehicle ()
	{
		// Set before the open: the asserts below expect the saved total to stay while Auto goes
		// back to 0.
		PlayerPrefs.SetInt ("TotalEarning", 700);
		PlayerPrefs.SetInt ("Auto", 2);
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		Assert.Equal (new[] { 0, 3000, 3000 }, new[] { 0, 1, 2 }.Select (i => PlayerPrefs.GetInt ("CostAutoMobile" + i)));
		Assert.Equal (1, PlayerPrefs.GetInt ("AutoMobile00"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Auto"));
		Assert.Equal ("700", garage._TotalEarning.text);
		Assert.Equal ("", garage._Curent_Auto_Price.text);
		Assert.False (garage._Buy.activeSelf);
		Assert.True (garage._Next.GetComponent<Button> ().interactable);
	}

	[Fact]
	public void FirstLaunchPricesAreAddedOnce ()
	{
		Open<Garage_Manager> ("Garage");
		// The second open finds the prices already saved; the assert expects them unchanged at
		// 3000.
		Open<Garage_Manager> ("Garage");
		Assert.Equal (3000, PlayerPrefs.GetInt ("CostAutoMobile1"));
	}

	[Fact]
	public void GarageBrowsingShowsPriceOrOwnership ()
	{
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		// On fresh prefs vehicle 1 is not owned, so its price shows, Buy appears and Next can't be
		// clicked.
		garage.N ();
		Assert.Equal ("AutoMobile1", Shown (garage._Container));
		Assert.Equal ("3000", garage._Curent_Auto_Price.text);
		Assert.True (garage._Buy.activeSelf);
		Assert.False (garage._Next.GetComponent<Button> ().interactable);
		garage.P ();
		Assert.Equal ("AutoMobile0", Shown (garage._Container));
		Assert.Equal ("", garage._Curent_Auto_Price.text);
		Assert.False (garage._Buy.activeSelf);
		Assert.True (garage._Next.GetComponent<Button> ().interactable);
	}

	[Fact]
	public void BrowsingStopsAtBothEnds ()
	{
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		// Both scripts live in the Garage scene, each with its own three-vehicle container.
		MySelectionScript selection = Object.FindObjectOfType<MySelectionScript> ();
		garage.P ();
		selection.PreviousButton ();
		Assert.Equal ("AutoMobile0", Shown (garage._Container));
		Assert.Equal ("AutoMobile0", Shown (selection.Container));
		// Four steps from index 0 would pass the last of three children; the asserts expect both
		// to stop at AutoMobile2.
		for (int i = 0; i < 4; i++) {
			garage.N ();
			selection.NextButton ();
		}
		Assert.Equal ("AutoMobile2", Shown (garage._Container));
		Assert.Equal ("AutoMobile2", Shown (selection.Container));
		LevelSelectionManager levels = Open<LevelSelectionManager> ("EpisodeSelection");
		levels.P ();
		Assert.Equal ("Page0", Shown (levels._Container));
		for (int i = 0; i < 4; i++)
			levels.N ();
		Assert.Equal ("Page2", Shown (levels._Container));
	}

	[Fact]
	public void WatchThisAdds500 ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 100);
		// 100 + 500 = 600.
		Open<Garage_Manager> ("Garage").WatchThis ();
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalEarning"));
	}

	[Fact]
	public void BuyingTakesThePriceAndOwnsTheVehicle ()
	{
		PlayerPrefs.SetInt ("TotalEarning", 3500);
		// 3500 - 3000 = 500 is left, and vehicle 1's AutoMobile11 flag is expected to be 1.
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		garage.N ();
		garage._Buy_Auto ();
		Assert.Equal (500, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal ("500", garage._TotalEarning.text);
		Assert.True (garage._TotalEarning.GetComponent<Animation> ().IsPlaying ("Blinko"));
		Assert.Equal (1, PlayerPrefs.GetInt ("AutoMobile11"));
		Assert.False (garage._Buy.activeSelf);
		Assert.True (garage._Next.GetComponent<Button> ().interactable);
	}

	[Fact]
	public void BuyingIsRefusedWhenTheTotalIsShort ()
	{
		// One short of the 3000 price, so the asserts expect nothing to change.
		PlayerPrefs.SetInt ("TotalEarning", 2999);
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		garage.N ();
		garage._Buy_Auto ();
		Assert.Equal (2999, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (0, PlayerPrefs.GetInt ("AutoMobile11"));
		Assert.True (garage._Buy.activeSelf);
		Assert.False (garage._Next.GetComponent<Button> ().interactable);
	}

	[Fact]
	public void GarageNextStoresTheVehicleAndBackReturnsToMenu ()
	{
		Garage_Manager garage = Open<Garage_Manager> ("Garage");
		garage.N ();
		garage.Next ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Auto"));
		Assert.Equal ("EpisodeSelection", Scene);
		garage = Open<Garage_Manager> ("Garage");
		// Captured before Back, because Back loads Menu and Build makes new objects for it.
		GameObject camera = garage.cameraclose, loading = garage._Loading;
		garage.Back ();
		Assert.False (camera.activeSelf);
		Assert.True (loading.activeSelf);
		Assert.Equal ("Menu", Scene);
	}

	[Fact]
	public void SelectionScriptBrowsesShowsOwnershipAndMovesOn ()
	{
		// Select 5 should be reset to 0 on start; AutoMobile11 marks vehicle 1 as already owned.
		PlayerPrefs.SetInt ("Select", 5);
		PlayerPrefs.SetInt ("AutoMobile11", 1);
		MySelectionScript selection = Open<MySelectionScript> ("Garage");
		Assert.Equal (0, PlayerPrefs.GetInt ("Select"));
		// Forced off so the assert below proves Buy_Or_NotBough turns it back on for an owned
		// vehicle.
		selection._Next.interactable = false;
		selection.NextButton ();
		selection.Buy_Or_NotBough ();
		Assert.Equal ("AutoMobile1", Shown (selection.Container));
		Assert.Equal ("3000", selection.AutoPrice.text);
		Assert.True (selection._Next.interactable);
		selection.Next ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Auto"));
		Assert.Equal ("EpisodeSelection", Scene);
	}

	[Fact]
	public void EpisodePagesBrowse ()
	{
		LevelSelectionManager levels = Open<LevelSelectionManager> ("EpisodeSelection");
		levels.N ();
		Assert.Equal ("Page1", Shown (levels._Container));
		levels.P ();
		Assert.Equal ("Page0", Shown (levels._Container));
	}

	[Fact]
	public void EachLevelLoadsItsRideTwoSecondsLater ()
	{
		// Level n loads rides[n - 1]; for example, level5 should load FreeRide2.
		string[] rides = { "FreeRide", "FreeRide1", "FreeRide2", "FreeRide3", "FreeRide2", "FreeRide3", "FreeRide2", "FreeRide1", "FreeRide3", "FreeRide1", "FreeRide3" };
		for (int level = 1; level <= rides.Length; level++) {
			LevelSelectionManager levels = Open<LevelSelectionManager> ("EpisodeSelection");
			levels.gameObject.SendMessage ("level" + level);
			Assert.True (levels.loading.activeSelf);
			// 99 frames of exactly 0.02 s bring game time to 1.98 s past the click, with no load
			// yet; the 100th frame reaches 2.00 s and should load the ride.
			Scenes.Wait (1.98m);
			Assert.Equal ("EpisodeSelection", Scene);
			Scenes.Wait (0.02m);
			Assert.Equal (rides[level - 1], Scene);
		}
	}

	[Fact]
	public void EpisodeBackReturnsToMenu ()
	{
		Open<LevelSelectionManager> ("EpisodeSelection").back_button ();
		Assert.Equal ("Menu", Scene);
	}

	[Fact]
	public void RideStartsWithTheSavedVehicleAtASpawnPointAndAPickupStop ()
	{
		// Values left over from a ride before; the asserts expect the start to clear them.
		PlayerPrefs.SetInt ("Auto", 1);
		PlayerPrefs.SetInt ("pausemenu", 1);
		PlayerPrefs.SetString ("GameOver", "Crashed");
		PlayerPrefs.SetFloat ("race", 5);
		GameManager game = Open<GameManager> ("FreeRide");
		Assert.Equal (0, PlayerPrefs.GetInt ("pausemenu"));
		Assert.Equal ("", PlayerPrefs.GetString ("GameOver"));
		Assert.Equal (0, PlayerPrefs.GetFloat ("race"));
		Assert.Equal ("AutoMobile1", Shown (game._Limos));
		// Children 0..2 are the vehicles, and 3..5 are the spawn points at (-100,0,90), (0,0,120)
		// and (100,0,150), facing -x, -z and +x.
		Transform limo = game._Limos.transform.GetChild (1);
		// Compared as one-decimal strings, so float rounding in position and facing doesn't
		// matter.
		Assert.Contains (Enumerable.Range (3, 3).Select (game._Limos.transform.GetChild), s => s.position.ToString () == limo.position.ToString () && s.forward.ToString () == limo.forward.ToString ());
		string stop = Shown (game._Pickup_Stops);
		Assert.Matches ("^Pickup[0-9]$", stop);
		Transform pointer = Object.FindObjectOfType<LookTar> ().transform;
		// For example, "Pickup7"[6] - '0' is 7; child 3 is the last of that stop's four parts, at
		// (10*7 - 45, 3, 20).
		Transform target = game._Pickup_Stops.transform.GetChild (stop[6] - '0').GetChild (3);
		Faces (pointer, target);
		// Moving the pointer and running a frame checks that the aim is updated every frame, not
		// only on start.
		pointer.position = new Vector3 (7, -3, 60);
		Engine.RunFrame (0.02f);
		Faces (pointer, target);
	}

	[Fact]
	public void DropStopShowsAndThePointerTurnsToIt ()
	{
		GameManager game = Open<GameManager> ("FreeRide1");
		// The frame lets the pointer turn before it is checked; child 4 is the last of a drop
		// stop's five parts.
		game.Set_Drop_Stop ();
		Engine.RunFrame (0.02f);
		string stop = Shown (game._Drop_Stops);
		Assert.Matches ("^Drop[0-9]$", stop);
		Faces (Object.FindObjectOfType<LookTar> ().transform, game._Drop_Stops.transform.GetChild (stop[4] - '0').GetChild (4));
	}

	[Fact]
	public void PauseStopsTimeAndContinueRunsIt ()
	{
		GameManager game = Open<GameManager> ("FreeRide2");
		game._Pause ();
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("pausemenu"));
		Assert.True (game._Pause_Screen.activeSelf);
		game._Continue ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, PlayerPrefs.GetInt ("pausemenu"));
		Assert.False (game._Pause_Screen.activeSelf);
	}

	[Fact]
	public void RideRestartAndMenuRunTimeAndLoad ()
	{
		foreach (string scene in new[] { "temp", "Menu" }) {
			GameManager game = Open<GameManager> ("FreeRide3");
			GameObject loading = game.Loading;
			// Paused first so that the asserted timeScale of 1 shows the button restored time.
			game._Pause ();
			// "temp" has no case in Build, so it loads as an empty scene.
			game.gameObject.SendMessage (scene == "temp" ? "_Restart" : "_Menu");
			Assert.Equal (1, Time.timeScale);
			Assert.True (loading.activeSelf);
			Assert.Equal (scene, Scene);
		}
	}

	[Fact]
	public void OnlyTheUndersideCrashes ()
	{
		Open<GameManager> ("FreeRide");
		// Hit sends only to Scenes.objects and stops once a load replaces that list; a "Player"
		// hit is expected to change nothing.
		Scenes.Hit ("Player");
		Assert.Equal ("FreeRide", Scene);
		Assert.Equal ("", PlayerPrefs.GetString ("GameOver"));
		Scenes.Hit ("Underside");
		Assert.Equal ("Crashed", PlayerPrefs.GetString ("GameOver"));
		Assert.Equal ("GameOver", Scene);
	}

	[Fact]
	public void EachZoneWakesExactlyItsEnemies ()
	{
		// Zones share some enemies, such as enemy4, enemy25 and enemy26; names are listed in
		// heli's child order.
		Dictionary<string, string> groups = new Dictionary<string, string> {
			["ene"] = "enemy enemy1 enemy2 enemy4 enemy5 enemy6 enemy8",
			["ene2"] = "enemy4 enemy20 enemy21 enemy25 enemy27 enemy28 enemy33 enemy34",
			["ene3"] = "enemy13 enemy14 enemy15 enemy16 enemy17 enemy26",
			["ene4"] = "enemy18 enemy26 enemy30 enemy31",
			["ene5"] = "enemy19",
			["ene6"] = "enemy9 enemy10",
			["ene7"] = "enemy22 enemy23 enemy24 enemy25",
			["carfiring"] = "carenemy",
			["carfiring2"] = "carenemy2",
		};
		foreach (KeyValuePair<string, string> group in groups) {
			// Reopened for each zone so that every caster starts switched off; helidestroy has no
			// caster, so the ?. test skips it.
			Transform heli = Open<FireTheGun1> ("FreeRide").transform;
			Scenes.Hit (group.Key);
			Assert.Equal (group.Value, string.Join (" ", Enumerable.Range (0, heli.childCount).Select (heli.GetChild)
				.Where (e => e.GetComponent<MGE_effectCaster> ()?.enabled == true).Select (e => e.name)));
		}
	}

	[Fact]
	public void TenRocketsDestroyTheHelicopterAndEndTheGame ()
	{
		FireTheGun1 heli = Open<FireTheGun1> ("FreeRide");
		for (int i = 0; i < 9; i++)
			Scenes.Hit ("rocket");
		Engine.RunFrame (0.02f);
		// 100 - 9 * 10 = 10, so each rocket is expected to take 10.
		Assert.Equal (10, heli.helicopterHealth);
		Assert.False (heli.helidestroy.activeSelf);
		Scenes.Hit ("rocket");
		Engine.RunFrame (0.02f);
		Assert.True (heli.helidestroy.activeSelf);
		// The asserts pin the load to the frame after 1.48 s more, not before it.
		Scenes.Wait (1.48m);
		Assert.Equal ("FreeRide", Scene);
		Scenes.Wait (0.02m);
		Assert.Equal ("GameOver", Scene);
	}

	[Fact]
	public void TheHelicopterEndIsHandledOnce ()
	{
		int ends = 0;
		Action<Scene, LoadSceneMode> counted = (scene, mode) => ends++;
		FireTheGun1 heli = Open<FireTheGun1> ("FreeRide");
		// One rocket should then bring health to 0.
		heli.helicopterHealth = 10;
		Scenes.Hit ("rocket");
		Engine.RunFrame (0.02f);
		// Hidden by hand so that a second rocket showing it again would fail the assert below.
		heli.helidestroy.SetActive (false);
		// Subscribed after the first destruction, so the one expected load comes from that end and
		// a second would count 2.
		SceneManager.sceneLoaded += counted;
		Scenes.Hit ("rocket");
		Scenes.Wait (1);
		Assert.False (heli.helidestroy.activeSelf);
		Scenes.Wait (2);
		SceneManager.sceneLoaded -= counted;
		Assert.Equal (1, ends);
	}

	[Fact]
	public void CompletingTheHighestEpisodeUnlocksTheNext ()
	{
		PlayerPrefs.SetString ("GameOver", "MissionCompleted");
		// Current equals the highest unlocked, so completing it is expected to unlock 4; unityAd
		// is expected to rise by one on open.
		PlayerPrefs.SetInt ("UnlockedEpisodes", 3);
		PlayerPrefs.SetInt ("CurrentEpisode", 3);
		PlayerPrefs.SetInt ("TotalEarning", 1200);
		PlayerPrefs.SetInt ("Earning", 200);
		PlayerPrefs.SetInt ("unityAd", 4);
		GameOver over = Open<GameOver> ("GameOver");
		Assert.True (over._Episode_Completed.activeSelf);
		Assert.False (over._Episode_Failed.activeSelf);
		Assert.Equal (4, PlayerPrefs.GetInt ("UnlockedEpisodes"));
		Assert.True (over.Next.interactable);
		Assert.Equal ("1200", over._Total_Earning.text);
		Assert.Equal ("200", over.Earning.text);
		Assert.Equal (5, PlayerPrefs.GetInt ("unityAd"));
	}

	[Fact]
	public void UnlockingStopsAt20AndReplaysUnlockNothing ()
	{
		// Each tuple is unlocked, current, result and whether Next is expected on; for example,
		// (5, 3, Crashed) still allows Next because episode 4 is already unlocked.
		foreach ((int unlocked, int current, string result, bool next) in new[] { (20, 20, "MissionCompleted", false), (5, 3, "MissionCompleted", true), (3, 3, "Crashed", false), (5, 3, "Crashed", true) }) {
			PlayerPrefs.SetString ("GameOver", result);
			PlayerPrefs.SetInt ("UnlockedEpisodes", unlocked);
			PlayerPrefs.SetInt ("CurrentEpisode", current);
			GameOver over = Open<GameOver> ("GameOver");
			Assert.Equal (unlocked, PlayerPrefs.GetInt ("UnlockedEpisodes"));
			Assert.Equal (next, over.Next.interactable);
			Assert.Equal (result == "Crashed", over._Episode_Failed.activeSelf);
		}
	}

	[Fact]
	public void GameOverButtonsLoadTheirScenes ()
	{
		PlayerPrefs.SetInt ("CurrentEpisode", 4);
		foreach ((string button, string scene) in new[] { ("Menu", "Menu"), ("Restart", "temp"), ("_Next_Episode", "temp") }) {
			GameOver over = Open<GameOver> ("GameOver");
			GameObject loading = over.Loading;
			over.gameObject.SendMessage (button);
			Assert.True (loading.activeSelf);
			Assert.Equal (scene, Scene);
		}
		// Across the three buttons, the episode is expected to rise by exactly one, from 4 to 5.
		Assert.Equal (5, PlayerPrefs.GetInt ("CurrentEpisode"));
	}
}
