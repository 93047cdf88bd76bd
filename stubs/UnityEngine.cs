// A stand-in of the Unity engine's UnityEngine namespace (Unity can't run here): only the members
// that src/, example/ and tests/ call, each doing its plain work. Engine.RunFrame is not Unity's:
// it runs one frame, as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>A component of that type on an active object of the loaded scene.</summary>
		public static T FindObjectOfType<T> () where T : Object
		{
			return SceneManager.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool destroyed;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		/// <summary>Calls the method of that name on each script of an active object.</summary>
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToArray ())
					received |= script.Call (methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				throw new MissingMethodException ("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object of the loaded scene with that name.</summary>
		public static GameObject Find (string name)
		{
			return SceneManager.objects.Find (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name => gameObject.name;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform parent { get; private set; }
		public int childCount => children.Count;

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public void SetParent (Transform p)
		{
			parent?.children.Remove (this);
			parent = p;
			p.children.Add (this);
		}

		public void LookAt (Transform target)
		{
			rotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
	}

	public class Material : Object
	{
	}

	public class Animation : Behaviour
	{
		string playing;

		public void CrossFade (string animation)
		{
			playing = animation;
		}

		public bool IsPlaying (string name)
		{
			return playing == name;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		readonly List<(decimal due, string method)> invokes = new List<(decimal, string)> ();
		readonly List<(decimal due, IEnumerator routine)> routines = new List<(decimal, IEnumerator)> ();

		MethodInfo Method (string name)
		{
			return GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		/// <summary>Calls a method of the script by name, with the value if it takes one.</summary>
		internal bool Call (string name, object value)
		{
			MethodInfo method = Method (name);
			if (method == null)
				return false;
			method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
			return true;
		}

		public void Invoke (string methodName, float time)
		{
			invokes.Add ((Time.now + (decimal)time, methodName));
		}

		/// <summary>Runs the coroutine to its first yield now, and the rest in the frames after.</summary>
		public void StartCoroutine (string methodName)
		{
			Step ((IEnumerator)Method (methodName).Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null));
		}

		void Step (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine.Current is WaitForSeconds wait ? Time.now + (decimal)wait.seconds : Time.now, routine));
		}

		internal void RunDue ()
		{
			foreach (var invoke in invokes.ToArray ())
				if (invoke.due <= Time.now && !gameObject.destroyed) {
					invokes.Remove (invoke);
					Call (invoke.method, null);
				}
			foreach (var routine in routines.ToArray ())
				if (routine.due <= Time.now && !gameObject.destroyed) {
					routines.Remove (routine);
					Step (routine.routine);
				}
		}
	}

	/// <summary>Waits in scaled game time: with Time.timeScale at 0 it never ends.</summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public Vector3 normalized => this * (1 / MathF.Sqrt (x * x + y * y + z * z));

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>A turn about y after one about x, with no roll, so that forward becomes the direction.</summary>
		public static Quaternion LookRotation (Vector3 forward)
		{
			float yaw = MathF.Atan2 (forward.x, forward.z) / 2, pitch = -MathF.Asin (forward.normalized.y) / 2;
			return new Quaternion (MathF.Cos (yaw) * MathF.Sin (pitch), MathF.Sin (yaw) * MathF.Cos (pitch),
				-MathF.Sin (yaw) * MathF.Sin (pitch), MathF.Cos (yaw) * MathF.Cos (pitch));
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (axis, v) * 2;
			return v + t * q.w + Vector3.Cross (axis, t);
		}
	}

	/// <summary>Kept in a file of the working folder, so that they stay from one run to the next.</summary>
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, object> ();
					foreach (string line in File.Exists (file) ? File.ReadAllLines (file) : new string[0]) {
						string[] f = line.Split ('\t', 3);
						prefs[f[1]] = f[0] == "Int32" ? int.Parse (f[2]) : f[0] == "Single" ? float.Parse (f[2], CultureInfo.InvariantCulture) : f[2];
					}
				}
				return prefs;
			}
		}

		static void Set (string key, object value)
		{
			Prefs[key] = value;
			File.WriteAllLines (file, prefs.Select (p => p.Value.GetType ().Name + "\t" + p.Key + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
		}

		public static int GetInt (string key) => Prefs.TryGetValue (key, out object value) && value is int i ? i : 0;
		public static float GetFloat (string key) => Prefs.TryGetValue (key, out object value) && value is float f ? f : 0;
		public static string GetString (string key) => Prefs.TryGetValue (key, out object value) && value is string s ? s : "";
		public static void SetInt (string key, int value) => Set (key, value);
		public static void SetFloat (string key, float value) => Set (key, value);
		public static void SetString (string key, string value) => Set (key, value);

		public static void DeleteAll ()
		{
			prefs = new Dictionary<string, object> ();
			File.Delete (file);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static int seed { set { generator = new System.Random (value); } }

		public static int Range (int minInclusive, int maxExclusive)
		{
			return generator.Next (minInclusive, maxExclusive);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		// Scaled game time, counted exactly so that waits of whole frames end when they should.
		internal static decimal now;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		public static event Action quitting;

		public static void LoadLevel (string name) => SceneManager.LoadScene (name);
		public static AsyncOperation LoadLevelAsync (string name) => SceneManager.LoadSceneAsync (name);

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}

		public static void Quit ()
		{
			quitting?.Invoke ();
		}
	}

	/// <summary>Not Unity's: the engine's player loop, one frame at a time.</summary>
	public static class Engine
	{
		/// <summary>
		/// Awake and Start once for each script of an active object before its first Update, Update
		/// on each active and enabled script, then the Invokes and coroutines that are due.
		/// </summary>
		public static void RunFrame (float seconds)
		{
			foreach (MonoBehaviour script in Live ())
				if (!script.awoken) {
					script.awoken = true;
					script.Call ("Awake", null);
				}
			foreach (MonoBehaviour script in Live ())
				if (script.enabled && !script.started) {
					script.started = true;
					script.Call ("Start", null);
				}
			Time.now += (decimal)seconds * (decimal)Time.timeScale;
			foreach (MonoBehaviour script in Live ())
				if (script.enabled)
					script.Call ("Update", null);
			foreach (MonoBehaviour script in Live ())
				script.RunDue ();
		}

		/// <summary>The scripts of active objects, skipping those that a scene load drops on the way.</summary>
		static IEnumerable<MonoBehaviour> Live ()
		{
			foreach (GameObject o in SceneManager.objects.ToArray ())
				foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour> ().ToArray ())
					if (!o.destroyed && o.activeInHierarchy)
						yield return script;
		}
	}
}
