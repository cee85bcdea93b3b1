// The host's part for one level, scene "1_1": Nivel builds the level's objects as its scene would,
// sends the mouse and, standing in for physics, the trigger messages; Main plays it as a player would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Nivel keeps handles to what it builds (camera, controller, board cells, movable pieces), so the
/// host and the tests can drive the level and read its state afterwards.
/// </summary>
public class Nivel {
	public Camera camara;
	public PlayController play;
	public List<GameObject> celdas = new List<GameObject> ();
	public GameObject[] piezas;
	/// <summary>
	/// For each piece, the board cells its cells covered at the last Triggers call; comparing
	/// against it is what turns overlaps into enter, stay and exit messages.
	/// </summary>
	Dictionary<GameObject, HashSet<GameObject>> tocando = new Dictionary<GameObject, HashSet<GameObject>> ();

	/// <summary>A 2×2 board and two pieces of two cells: A goes on the front row, B on the back one.</summary>
	public static Nivel Construir () {
		Nivel n = new Nivel ();
		// The MainCamera tag is what the stub's Camera.main searches for.
		GameObject camara = new GameObject ("Main Camera") { tag = "MainCamera" };
		n.camara = camara.AddComponent<Camera> ();
		camara.transform.localPosition = new Vector3 (1, 10, 1);
		camara.transform.localRotation = Quaternion.Euler (90, 0, 0);
		for (int i = 0; i < 4; i++) {
			// i % 2 picks the column and i / 2 the row, so cells 0 to 3 sit at (0.5, 0.5), (1.5,
			// 0.5), (0.5, 1.5) and (1.5, 1.5), each centred in a unit square.
			GameObject celda = Hijo (null, "Celda", i % 2 + 0.5f, i / 2 + 0.5f);
			celda.tag = "celda_construible";
			celda.AddComponent<Collider> ();
			celda.AddComponent<MeshRenderer> ();
			celda.AddComponent<celda> ();
			n.celdas.Add (celda);
		}
		GameObject manager = new GameObject ("GameManager");
		// AddComponent runs GameManager's Awake at once, so sharedInstance is set before
		// PlayController exists; adUnitId can still be set afterwards because Start, which
		// requests the ad with it, waits for the first frame.
		manager.AddComponent<GameManager> ().adUnitId = "hint-video";
		GameObject controller = new GameObject ("PlayController");
		n.play = controller.AddComponent<PlayController> ();
		n.play.chapter = 1;
		n.play.level = 1;
		n.play.nextChapter = 1;
		n.play.nextLevel = 2;
		n.play.gameCamera = n.camara;
		n.play.audioLevelComplete = new AudioClip ();
		n.play.levelCompletedModal = Dialogo ("LevelCompleted");
		// The completed dialog's Text is found by the name TextLevel in Main and the tests.
		Hijo (n.play.levelCompletedModal, "TextLevel", 0, 0).AddComponent<Text> ();
		n.play.levelResetModal = Dialogo ("LevelReset");
		n.play.goToMainMenuModal = Dialogo ("GoToMainMenu");
		n.play.showHintModal = Dialogo ("ShowHint");
		n.play.showHintButton = new GameObject ("HintButton");
		n.play.showHintButton.AddComponent<Button> ();
		GameObject piezas = new GameObject ("Piezas");
		// FinalPos children share the pieces' names and sit where Main and the tests expect each
		// piece to end: A's first cell on (0.5, 0.5), B's on (0.5, 1.5).
		GameObject movable = Hijo (piezas, "Movable", 0, 0), finalPos = Hijo (piezas, "FinalPos", 0, 0);
		n.piezas = new[] { Pieza (movable, "A", -2.5f, -1.5f, controller), Pieza (movable, "B", 4.5f, 1.5f, controller) };
		Hijo (finalPos, "A", 0.5f, 0.5f);
		Hijo (finalPos, "B", 0.5f, 1.5f);
		// Running frames here lets every script's Start run, GameManager's ad request among them,
		// before the caller acts.
		n.Frames (200);
		return n;
	}

	/// <summary>
	/// A null parent makes a root object; otherwise the position given is local, since SetParent is
	/// told not to keep the world pose.
	/// </summary>
	static GameObject Hijo (GameObject padre, string nombre, float x, float z) {
		GameObject hijo = new GameObject (nombre);
		if (padre != null) hijo.transform.SetParent (padre.transform, false);
		hijo.transform.localPosition = new Vector3 (x, 0, z);
		return hijo;
	}

	static GameObject Dialogo (string nombre) {
		GameObject dialogo = new GameObject (nombre);
		dialogo.AddComponent<CanvasRenderer> ();
		dialogo.SetActive (false);
		return dialogo;
	}

	/// <summary>
	/// The piece's origin is its first cell and the second lies one unit along local x, so an
	/// unturned piece at (x, z) covers (x, z) and (x + 1, z).
	/// </summary>
	static GameObject Pieza (GameObject movable, string nombre, float x, float z, GameObject controller) {
		GameObject pieza = Hijo (movable, nombre, x, z);
		Hijo (pieza, "Celda", 0, 0).tag = "celda_pieza";
		Hijo (pieza, "Celda", 1, 0).tag = "celda_pieza";
		pieza.AddComponent<AudioSource> ();
		drag d = pieza.AddComponent<drag> ();
		// drag is handed the controller's GameObject, not its PlayController component.
		d.playController = controller;
		d.fichaRotar = new AudioClip ();
		d.fichaDown = new AudioClip ();
		return pieza;
	}

	/// <summary>Runs frames; before each, the trigger messages for piece cells over buildable cells.</summary>
	public void Frames (int count) {
		for (int i = 0; i < count; i++) {
			foreach (GameObject pieza in piezas) Triggers (pieza);
			Host.Frame ();
		}
	}

	void Triggers (GameObject pieza) {
		// A piece seen for the first time gets an empty "before" set, so each overlap it has
		// counts as an enter.
		HashSet<GameObject> antes = tocando.GetValueOrDefault (pieza, new HashSet<GameObject> ()), ahora = new HashSet<GameObject> ();
		foreach (Transform hijo in pieza.transform) {
			foreach (GameObject celda in celdas) {
				Vector3 d = hijo.position - celda.transform.position;
				// Only celda_pieza children count, and only when both horizontal offsets are under
				// half a cell; y is ignored and a cell exactly on an edge counts for neither.
				// Example: a piece cell at (1.5, 0, 0.5) gives d = (0, 0, 0) against the board
				// cell there and is added.
				if (hijo.tag == "celda_pieza" && Math.Abs (d.x) < 0.5f && Math.Abs (d.z) < 0.5f) ahora.Add (celda);
			}
		}
		// Each message carries the board cell's Collider, as a physics trigger would pass it.
		foreach (GameObject celda in ahora) pieza.SendMessage (antes.Contains (celda) ? "OnTriggerStay" : "OnTriggerEnter", celda.GetComponent<Collider> ());
		foreach (GameObject celda in antes) if (!ahora.Contains (celda)) pieza.SendMessage ("OnTriggerExit", celda.GetComponent<Collider> ());
		tocando[pieza] = ahora;
	}

	/// <summary>Presses the piece, drags it with the mouse for 12 frames so that (x, z) is under its first cell, and lets go.</summary>
	public void Arrastrar (GameObject pieza, float x, float z) {
		// The piece's position is its first cell's centre, so the cursor rests on the piece for
		// one frame before the press.
		Raton (pieza.transform.position);
		Frames (1);
		pieza.SendMessage ("OnMouseDown");
		// The cursor jumps to the target in one step; the twelve drag messages each get a frame to
		// follow it.
		Raton (new Vector3 (x, 0, z));
		for (int i = 0; i < 12; i++) {
			pieza.SendMessage ("OnMouseDrag");
			Frames (1);
		}
		pieza.SendMessage ("OnMouseUp");
		Frames (1);
	}

	public void Raton (Vector3 punto) {
		// Example, with orthographicSize 5 at 800 × 600 pixels, one pixel is 1/60 unit: point
		// (0.5, 0, 1.5) lies (-0.5, -10, 0.5) from the camera at (1, 10, 1), undoing its 90° turn
		// about x gives (-0.5, 0.5, 10), so the cursor goes to pixel (370, 330).
		Input.mousePosition = camara.WorldToScreenPoint (punto);
	}

	public int Ocupadas () {
		// Counts board cells whose celda reports ocupada, from 0 to 4.
		return celdas.FindAll (c => c.GetComponent<celda> ().ocupada).Count;
	}
}

public static class Program {
	public static int Main () {
		// The scene is loaded before the level is built because LoadScene unloads every object
		// that isn't kept; loading afterwards would wipe the level.
		SceneManager.LoadScene ("1_1");
		Nivel nivel = Nivel.Construir ();
		Console.WriteLine ("Scene " + SceneManager.GetActiveScene ().name + ": " + nivel.celdas.Count + " buildable cells, pieces A and B, cells occupied: " + nivel.Ocupadas ());
		nivel.play.showShowHintModal ();
		nivel.Frames (1);
		nivel.play.showHint ();
		nivel.Frames (30);
		Console.WriteLine ("Hint watched: piece A at " + nivel.piezas[0].transform.position + ", cells occupied: " + nivel.Ocupadas () + ", hint button enabled: " + nivel.play.showHintButton.GetComponent<Button> ().interactable);
		nivel.Arrastrar (nivel.piezas[1], 0.5f, 1.5f);
		Console.WriteLine ("Piece B dragged to " + nivel.piezas[1].transform.position + ", cells occupied: " + nivel.Ocupadas ());
		// 600 frames let the completion run its course before the dialog, its text, the camera
		// size and the saved progress are read.
		nivel.Frames (600);
		GameObject dialogo = nivel.play.levelCompletedModal;
		Console.WriteLine ("Completed dialog shown: " + dialogo.activeSelf + ", reads " + dialogo.transform.Find ("TextLevel").GetComponent<Text> ().text + ", camera size " + nivel.camara.orthographicSize.ToString ("F2") + ", saved progress " + PlayerPrefs.GetInt ("chapter", 1) + "_" + PlayerPrefs.GetInt ("level", 1));
		nivel.play.goToNextLevel ();
		nivel.Frames (60);
		Console.WriteLine ("Next level: scene " + SceneManager.GetActiveScene ().name + " loaded");
		// The exit code is 0 only when 1_2, the next level, is the active scene.
		return SceneManager.GetActiveScene ().name == "1_2" ? 0 : 1;
	}
}
