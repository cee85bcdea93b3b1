// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement). Scenes are not
// written here, so a loaded scene starts empty but for the objects kept by DontDestroyOnLoad.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		static Scene active;

		public static Scene GetActiveScene () { return active; }

		// Unloads every object whose root isn't kept; their messages and coroutines stop.
		public static void LoadScene (string sceneName) {
			foreach (GameObject g in GameObject.all.ToArray ()) {
				Transform root = g.transform;
				while (root.parent != null) root = root.parent;
				if (!root.gameObject.kept) {
					g.destroyed = true;
					GameObject.all.Remove (g);
				}
			}
			active.name = sceneName;
		}
	}
}
