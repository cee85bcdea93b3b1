// Stand-in for the Unity engine's components and services that the scripts call (UnityEngine):
// camera, collider, sound, animator, text, renderers, saved preferences, input and time. Each keeps
// the state it is given and draws or sounds nothing; Input is set by the host.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Component {
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					if (g.GetComponent<Camera> () != null) return g.GetComponent<Camera> ();
				}
				return null;
			}
		}

		// Orthographic: the screen's centre lies on the camera, orthographicSize is half its height.
		public Ray ScreenPointToRay (Vector3 pos) {
			float unit = orthographicSize * 2 / pixelHeight;
			Vector3 offset = new Vector3 ((pos.x - pixelWidth / 2f) * unit, (pos.y - pixelHeight / 2f) * unit, 0);
			return new Ray (transform.position + transform.rotation * offset, transform.rotation * new Vector3 (0, 0, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			float unit = orthographicSize * 2 / pixelHeight;
			Vector3 d = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			return new Vector3 (d.x / unit + pixelWidth / 2f, d.y / unit + pixelHeight / 2f, d.z);
		}
	}

	public class Collider : Component { }

	public class AudioClip { }

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Component {
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { return bools.GetValueOrDefault (name); }
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Material {
		public Color color;
	}

	public class MeshRenderer : Component {
		public Material material = new Material ();
	}

	public class CanvasRenderer : Component {
		float alpha = 1;
		public void SetAlpha (float value) { alpha = value; }
		public float GetAlpha () { return alpha; }
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	public static class DynamicGI {
		public static void UpdateEnvironment () { }
	}

	/// <summary>Saved preferences, kept in memory.</summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, int> prefs = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) { return prefs.GetValueOrDefault (key, defaultValue); }
		public static void SetInt (string key, int value) { prefs[key] = value; }
	}

	public static class Input {
		/// <summary>Set by the host: the cursor in pixels, and whether the left button went down this frame.</summary>
		public static Vector3 mousePosition;
		public static bool leftButtonDown;

		public static bool GetMouseButtonDown (int button) { return button == 0 && leftButtonDown; }
	}

	public static class Time {
		/// <summary>A fixed step of 60 frames a second.</summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
