// A stand-in of Unity's UnityEngine.SceneManagement: a scene load is done at once, drops the
// objects of the scene before and raises sceneLoaded, where the start builds the new scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static Scene active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene ()
		{
			return active;
		}

		public static void LoadScene (string sceneName)
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear ();
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke (active, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			LoadScene (sceneName);
			return new AsyncOperation ();
		}
	}
}
