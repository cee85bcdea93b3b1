// Stand-in for the Unity engine's objects, components and player loop (UnityEngine). It keeps what
// the scripts give it and calls their messages by name, as the engine does; it draws nothing and
// does no physics. Host is the host's part: it runs frames and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class GameObject {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool active = true, kept, destroyed;
		public string name;
		public string tag = "Untagged";

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			active = value;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy && c is MonoBehaviour b) b.Awaken ();
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) if (c is T found) return found;
			return default (T);
		}

		// An unloaded object gets no messages.
		public void SendMessage (string methodName, object value = null) {
			if (destroyed) return;
			foreach (Component c in components.ToArray ()) if (c is MonoBehaviour b) b.Call (methodName, value);
		}

		// "Name" finds any active object of that name; "/Root/Child" walks down from a root object.
		public static GameObject Find (string name) {
			string[] path = name.Split ('/', StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject g in all) {
				if (g.name != path[0] || (name.StartsWith ("/") && g.transform.parent != null)) continue;
				Transform t = g.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find (path[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return all.FindAll (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		// Looks at this object, then its active children depth first.
		public T GetComponentInChildren<T> () {
			T found = GetComponent<T> ();
			if (found != null) return found;
			foreach (Transform child in transform) {
				if (child.gameObject.activeInHierarchy && (found = child.GetComponentInChildren<T> ()) != null) return found;
			}
			return default (T);
		}

		public void SendMessage (string methodName, object value = null) {
			gameObject.SendMessage (methodName, value);
		}

		public static void DontDestroyOnLoad (GameObject target) {
			target.kept = true;
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

		// World pose through the parent's; scale is left out.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public void SetParent (Transform value, bool worldPositionStays) {
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = value;
			if (value != null) value.children.Add (this);
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}

		public Transform Find (string n) {
			return children.Find (c => c.name == n);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		List<IEnumerator> routines = new List<IEnumerator> ();

		// Runs at once up to the first yield, as the engine does.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) routines.Add (routine);
		}

		internal void StepCoroutines () {
			foreach (IEnumerator r in routines.ToArray ()) {
				if (gameObject.destroyed) return;
				if (r.Current is WaitForSeconds w && (w.seconds -= Time.deltaTime) > 1e-4f) continue;
				if (!r.MoveNext ()) routines.Remove (r);
			}
		}

		internal void Awaken () {
			awoken = true;
			Call ("Awake");
		}

		internal void Call (string method, object value = null) {
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}

	/// <summary>The host's part: runs the player loop and empties the scene.</summary>
	public static class Host {
		/// <summary>Each frame: Awake and Start where due, FixedUpdate, Update, then one step of each coroutine.</summary>
		public static void Frame (int count = 1) {
			for (int n = 0; n < count; n++) {
				Each (b => { if (!b.awoken) b.Awaken (); });
				Each (b => { if (!b.started) { b.started = true; b.Call ("Start"); } });
				Each (b => b.Call ("FixedUpdate"));
				Each (b => b.Call ("Update"));
				Each (b => b.StepCoroutines ());
			}
		}

		static void Each (Action<MonoBehaviour> message) {
			foreach (GameObject g in GameObject.all.ToArray ()) {
				foreach (Component c in g.components.ToArray ()) {
					if (c is MonoBehaviour b && !g.destroyed && g.activeInHierarchy) message (b);
				}
			}
		}

		/// <summary>Drops every object, kept ones too, and all saved state: an empty scene.</summary>
		public static void Reset () {
			foreach (GameObject g in GameObject.all) g.kept = false;
			SceneManager.LoadScene ("");
			PlayerPrefs.prefs.Clear ();
			Input.mousePosition = Vector3.zero;
			Input.leftButtonDown = false;
			GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
		}
	}
}
