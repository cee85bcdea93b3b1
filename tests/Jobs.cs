// One short test a job of ../shared/JOBS.md, through the scripts joined as a scene joins them. The
// engine stand-in keeps its state in statics, so the tests run one at a time, each from an empty scene.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Jobs {
	public Jobs () {
		// xUnit builds a new Jobs for each test, so Reset runs before every one: no objects, no
		// saved prefs, no ad instance.
		Host.Reset ();
	}

	static string Escena () {
		return SceneManager.GetActiveScene ().name;
	}

	static GameObject Hijo (GameObject padre, string nombre) {
		GameObject hijo = new GameObject (nombre);
		// Parenting without keeping the world pose leaves the new child at a zero local offset, on
		// its parent.
		hijo.transform.SetParent (padre.transform, false);
		return hijo;
	}

	[Fact]
	public void PlayLevel_BothPiecesOnTheirCells_CompletesSavesAndShowsTheDialog () {
		Nivel nivel = Nivel.Construir ();
		// Before any move each board cell is drawn nearly opaque.
		Assert.All (nivel.celdas, c => Assert.True (c.GetComponent<MeshRenderer> ().material.color.a > 0.9f));
		// A's first cell on (0.5, 0.5) puts both its cells on the front row: two cells occupied,
		// and the level is not yet complete.
		nivel.Arrastrar (nivel.piezas[0], 0.5f, 0.5f);
		Assert.Equal (2, nivel.Ocupadas ());
		Assert.False (nivel.play.levelCompleted);
		nivel.Arrastrar (nivel.piezas[1], 0.5f, 1.5f);
		Assert.Equal (4, nivel.Ocupadas ());
		// With all four cells filled, the progress saved is chapter 1 level 2, the level after
		// this one.
		Assert.Equal (new[] { 1, 2 }, new[] { PlayerPrefs.GetInt ("chapter"), PlayerPrefs.GetInt ("level") });
		Assert.Equal ("1#1", nivel.play.levelCompletedModal.transform.Find ("TextLevel").GetComponent<Text> ().text);
		AudioSource sonido = nivel.play.GetComponent<AudioSource> ();
		Assert.True (sonido.isPlaying && sonido.clip == nivel.play.audioLevelComplete);
		// The dialog is still hidden just after completion; it shows only after the frames below.
		Assert.False (nivel.play.levelCompletedModal.activeSelf);
		// A press on a piece during the zoom neither completes the level again nor offsets the dialog.
		nivel.piezas[0].SendMessage ("OnMouseDown");
		nivel.Frames (600);
		// After the frames the camera has settled at a size of 4, the dialog is shown at the
		// origin, and its renderer's alpha is 0.8.
		Assert.InRange (nivel.camara.orthographicSize, 4f, 4.01f);
		Assert.True (nivel.play.levelCompletedModal.activeSelf);
		Assert.Equal (Vector3.zero, nivel.play.levelCompletedModal.transform.position);
		Assert.Equal (0.8f, nivel.play.levelCompletedModal.GetComponent<CanvasRenderer> ().GetAlpha ());
	}

	[Fact]
	public void RotatePiece_ShortTap_TurnsItNinetyDegreesInPlace () {
		Nivel nivel = Nivel.Construir ();
		GameObject pieza = nivel.piezas[0];
		// Input.mousePosition stays at zero from Reset, so the press, three drags and release
		// happen with no cursor movement.
		pieza.SendMessage ("OnMouseDown");
		for (int i = 0; i < 3; i++) {
			pieza.SendMessage ("OnMouseDrag");
			nivel.Frames (1);
		}
		pieza.SendMessage ("OnMouseUp");
		nivel.Frames (30);
		// Checked to one decimal. The origin, the first cell, stays put; by the stub's rotation
		// the second cell moves from local (1, 0, 0) to world (-2.5, 0, -2.5).
		Assert.Equal (90f, pieza.transform.eulerAngles.y, 1);
		Assert.Equal ("(-2.50, 0.00, -1.50)", pieza.transform.position.ToString ());
	}

	[Fact]
	public void Hint_RewardedVideo_PlacesTheFirstPieceAndStopsBeforeTheLast () {
		Nivel nivel = Nivel.Construir ();
		Button boton = nivel.play.showHintButton.GetComponent<Button> ();
		Assert.True (boton.interactable);
		nivel.play.showShowHintModal ();
		nivel.Frames (30);
		// GameManager's Start loaded the stub ad during Construir's frames, and the stub raises
		// the reward the moment a loaded ad is shown.
		nivel.play.showHint ();
		nivel.Frames (30);
		// A ends on its FinalPos spot with both its cells counted, the hint button disabled and
		// the hint dialog closed.
		Assert.Equal ("(0.50, 0.00, 0.50)", nivel.piezas[0].transform.position.ToString ());
		Assert.Equal (2, nivel.Ocupadas ());
		Assert.False (boton.interactable);
		Assert.False (nivel.play.showHintModal.activeSelf);
		// The reward reloaded the ad, but the last piece is never placed by a hint.
		nivel.play.showHint ();
		nivel.Frames (30);
		Assert.Equal ("(4.50, 0.00, 1.50)", nivel.piezas[1].transform.position.ToString ());
	}

	[Fact]
	public void RestartLevel_ZoomsOutThenReloadsTheSameScene () {
		Nivel nivel = Nivel.Construir ();
		nivel.play.showRestartLevelModal ();
		nivel.Frames (30);
		nivel.play.closeRestartLevelModal ();
		nivel.Frames (30);
		// Opening then closing leaves the restart dialog hidden.
		Assert.False (nivel.play.levelResetModal.activeSelf);
		nivel.play.showRestartLevelModal ();
		nivel.Frames (30);
		nivel.play.restartLevel (nivel.play.levelResetModal);
		nivel.Frames (1);
		// One frame on, the scene is still the empty one Reset loaded, so the reload waits for
		// later frames.
		Assert.Equal ("", Escena ());
		nivel.Frames (60);
		// The camera was unloaded with the scene, but Nivel still holds it and the stub keeps its
		// last size, over 100 after the zoom out.
		Assert.True (nivel.camara.orthographicSize > 100);
		Assert.Equal ("1_1", Escena ());
		Assert.Null (GameObject.Find ("PlayController"));
		// PlayController goes with the scene; GameManager survives through its DontDestroyOnLoad.
		Assert.NotNull (GameObject.Find ("GameManager"));
	}

	[Fact]
	public void NextLevel_FromTheCompletedDialog_LoadsTheNextScene () {
		Nivel nivel = Nivel.Construir ();
		// Marking every cell occupied skips the drags, so only the step to the next level is
		// tested.
		nivel.celdas.ForEach (c => c.GetComponent<celda> ().ocupada = true);
		nivel.Frames (600);
		Assert.True (nivel.play.levelCompletedModal.activeSelf);
		nivel.play.goToNextLevel ();
		nivel.Frames (60);
		Assert.Equal ("1_2", Escena ());
	}

	[Fact]
	public void MainMenu_OpensNoSecondDialog_ClosesAndLoadsTheMenu () {
		Nivel nivel = Nivel.Construir ();
		nivel.play.showGoToMainMenuModal ();
		nivel.Frames (30);
		nivel.play.showRestartLevelModal ();
		nivel.play.showShowHintModal ();
		// While the main-menu dialog is open, the restart and hint dialogs stay closed.
		Assert.False (nivel.play.levelResetModal.activeSelf || nivel.play.showHintModal.activeSelf);
		nivel.play.closeGoToMainMenuModal ();
		nivel.Frames (30);
		Assert.False (nivel.play.goToMainMenuModal.activeSelf);
		nivel.play.showGoToMainMenuModal ();
		nivel.play.goToMainMenu ();
		// The menu scene is active at once, with no frame run.
		Assert.Equal ("MenuPrincipal", Escena ());
	}

	[Fact]
	public void SaveStatusOnPrefs_AnEarlierLevelKeepsTheFurtherProgress () {
		// No frame runs in this test, so only GameManager's Awake has run; Start and its ad
		// request never do.
		GameManager manager = new GameObject ("GameManager").AddComponent<GameManager> ();
		manager.SaveStatusOnPrefs (2, 3);
		manager.SaveStatusOnPrefs (1, 7);
		manager.SaveStatusOnPrefs (2, 2);
		// (1, 7) is an earlier chapter and (2, 2) an earlier level of the saved chapter, so
		// neither replaces (2, 3).
		Assert.Equal (new[] { 2, 3 }, new[] { PlayerPrefs.GetInt ("chapter"), PlayerPrefs.GetInt ("level") });
		manager.SaveStatusOnPrefs (3, 1);
		// A later chapter is saved even though its level, 1, is lower.
		Assert.Equal (new[] { 3, 1 }, new[] { PlayerPrefs.GetInt ("chapter"), PlayerPrefs.GetInt ("level") });
	}

	[Fact]
	public void ChooseLevel_BlocksFollowTheSavedProgress_AndAClickLoadsTheLevel () {
		// With nothing saved, progress reads as 1_1, so (1, 2) is stored.
		new GameObject ("GameManager").AddComponent<GameManager> ().SaveStatusOnPrefs (1, 2);
		bloqueNivel[] bloques = new bloqueNivel[3];
		for (int i = 0; i < 3; i++) {
			bloques[i] = new GameObject ("Nivel").AddComponent<bloqueNivel> ();
			bloques[i].chapter = 1;
			bloques[i].level = i + 1;
			bloques[i].bloque = Hijo (bloques[i].gameObject, "Bloque");
			bloques[i].bloque.AddComponent<Animator> ();
			bloques[i].bloqueTexto = Hijo (bloques[i].bloque, "Texto");
			bloques[i].bloqueTexto.AddComponent<TextMesh> ();
			bloques[i].celdaTexto = Hijo (bloques[i].gameObject, "Texto");
			bloques[i].celdaTexto.AddComponent<TextMesh> ();
		}
		Host.Frame ();
		// After one frame, levels up to the saved one show their block, level 3's stays hidden,
		// and only the saved level, 2, is marked current.
		Assert.Equal (new[] { true, true, false }, System.Array.ConvertAll (bloques, b => b.bloque.activeSelf));
		Assert.Equal (new[] { false, true, false }, System.Array.ConvertAll (bloques, b => b.bloque.GetComponent<Animator> ().GetBool ("nivelActual")));
		Assert.Equal ("3", bloques[2].celdaTexto.GetComponent<TextMesh> ().text);
		// Locked block 3 is pressed first; since the scene that loads is 1_2, that press leaves no
		// lasting load.
		bloques[2].SendMessage ("OnMouseUp");
		bloques[1].SendMessage ("OnMouseUp");
		Assert.True (bloques[1].bloque.GetComponent<Animator> ().GetBool ("bloquePulsado"));
		Host.Frame (20);
		Assert.Equal ("", Escena ());
		Host.Frame (20);
		// The scene is still empty after 20 frames and 1_2 after 40, so the load comes between the
		// 20th and 40th frame.
		Assert.Equal ("1_2", Escena ());
	}

	[Fact]
	public void Gallery_ArrowsStepTheEpisode_NeverBelowOne () {
		galeria galeria = new GameObject ("Galeria").AddComponent<galeria> ();
		GameObject[] paneles = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			paneles[i] = Hijo (galeria.gameObject, "Episodio");
			paneles[i].AddComponent<galeriaEpisodio> ().episodio = i + 1;
			Hijo (paneles[i], "Atras").AddComponent<navegacionGaleria> ().accionNivel = -1;
			Hijo (paneles[i], "Adelante").AddComponent<navegacionGaleria> ().accionNivel = 1;
		}
		Host.Frame ();
		// The first frame shows only episode 1's panel.
		Assert.Equal (new[] { true, false }, new[] { paneles[0].activeSelf, paneles[1].activeSelf });
		// The back arrow sits at y -1 on episode 1, and at -0.49 on episode 2 once it is shown.
		Assert.Equal (-1f, paneles[0].transform.Find ("Atras").localPosition.y);
		paneles[0].transform.Find ("Adelante").SendMessage ("OnMouseUp");
		Host.Frame ();
		Assert.Equal (new[] { false, true }, new[] { paneles[0].activeSelf, paneles[1].activeSelf });
		Assert.Equal (-0.49f, paneles[1].transform.Find ("Atras").localPosition.y);
		paneles[1].transform.Find ("Atras").SendMessage ("OnMouseUp");
		Host.Frame ();
		paneles[0].transform.Find ("Atras").SendMessage ("OnMouseUp");
		Host.Frame ();
		// Back from episode 2 reaches 1, and a second back leaves it at 1.
		Assert.Equal (1, galeria.episodio_actual);
		Assert.Equal (new[] { true, false }, new[] { paneles[0].activeSelf, paneles[1].activeSelf });
	}

	[Fact]
	public void MoveCell_ClickShowsTheCandidates_AndAChoiceMovesTheCellThere () {
		CeldaMovible movible = new GameObject ("CeldaMovible").AddComponent<CeldaMovible> ();
		movible.transform.position = new Vector3 (0, 0.5f, 0);
		GameObject[] posibles = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			posibles[i] = new GameObject ("CeldaPosible") { tag = "celda_posible" };
			posibles[i].transform.position = new Vector3 (i + 2, 0, 3);
			posibles[i].AddComponent<CeldaPosible> ().celdaMovible = movible.gameObject;
		}
		Host.Frame ();
		// The first frame hides both candidate cells.
		Assert.False (posibles[0].activeSelf || posibles[1].activeSelf);
		movible.SendMessage ("OnMouseDown");
		// A press hides the movable cell and shows both candidates without a frame.
		Assert.False (movible.gameObject.activeSelf);
		Assert.True (posibles[0].activeSelf && posibles[1].activeSelf);
		posibles[1].SendMessage ("OnMouseDown");
		// The cell takes the chosen candidate's x and z, (3, 3), and keeps its own y, 0.5.
		Assert.Equal ("(3.00, 0.50, 3.00)", movible.transform.position.ToString ());
		Assert.True (movible.gameObject.activeSelf);
		Assert.False (posibles[0].activeSelf || posibles[1].activeSelf);
	}

	[Fact]
	public void Music_SurvivesSceneLoads_PlaysAndStops () {
		GameObject musica = new GameObject ("Musica");
		AudioSource fuente = musica.AddComponent<AudioSource> ();
		MusicPlayer player = musica.AddComponent<MusicPlayer> ();
		player.PlayMusic ();
		SceneManager.LoadScene ("MenuPrincipal");
		// Find returns the very instance made before the load, so the object was kept through it.
		Assert.Same (musica, GameObject.Find ("Musica"));
		player.PlayMusic ();
		Assert.True (fuente.isPlaying);
		player.StopMusic ();
		Assert.False (fuente.isPlaying);
	}

	[Fact]
	public void Cover_DriftsLeft_AndJumpsRightPastMinusThirty () {
		GameObject portada = new GameObject ("Portada");
		portada.AddComponent<portadaBucle> ();
		portada.transform.position = new Vector3 (-29.995f, 2, 0);
		Host.Frame ();
		// One frame moves the cover 0.01 to the left, just past -30; the next puts it at 13.185.
		// Both are checked to three decimals.
		Assert.Equal (-30.005f, portada.transform.position.x, 3);
		Host.Frame ();
		Assert.Equal (13.185f, portada.transform.position.x, 3);
	}

	static sistema Sistema () {
		sistema s = new GameObject ("Sistema").AddComponent<sistema> ();
		s.episodio = "1";
		s.nivel = "3";
		s.episodioSiguiente = "1";
		s.nivelSiguiente = "4";
		s.camara = new GameObject ("Camara").AddComponent<Camera> ();
		s.panelNivelCompletado = new GameObject ("Panel");
		s.panelNivelCompletado.AddComponent<CanvasGroup> ();
		s.panelNivelCompletado.SetActive (false);
		GameObject celda = new GameObject ("Celda") { tag = "celda_construible" };
		celda.AddComponent<MeshRenderer> ();
		celda.AddComponent<celda> ();
		// The older controller's level: episode 1 level 3 with 1_4 next, one buildable cell and a
		// hidden panel with a CanvasGroup; 300 frames pass before it is returned.
		Host.Frame (300);
		return s;
	}

	[Fact]
	public void OlderController_CompletesSavesRestartsAndExits () {
		sistema s = Sistema ();
		Assert.False (s.panelNivelCompletado.activeSelf);
		GameObject.Find ("Celda").GetComponent<celda> ().ocupada = true;
		Host.Frame (650);
		// Once the cell is occupied, 650 frames bring the panel near full alpha and the camera
		// near size 10.
		Assert.InRange (s.panelNivelCompletado.GetComponent<CanvasGroup> ().alpha, 0.98f, 1f);
		Assert.InRange (s.camara.orthographicSize, 9.99f, 10f);
		s.siguienteNivel ();
		Assert.Equal (new[] { 1, 4 }, new[] { PlayerPrefs.GetInt ("episodio"), PlayerPrefs.GetInt ("nivel") });
		// The older controller saves under the keys episodio and nivel and loads 1_4 at once.
		Assert.Equal ("1_4", Escena ());
		// The last level of an episode leads to level 1 of the next, which starts its level count again.
		s.nivelSiguiente = "10";
		s.siguienteNivel ();
		s.episodioSiguiente = "2";
		s.nivelSiguiente = "1";
		s.siguienteNivel ();
		Assert.Equal (new[] { 2, 1 }, new[] { PlayerPrefs.GetInt ("episodio"), PlayerPrefs.GetInt ("nivel") });
		// A fresh Sistema is built for each exit because the earlier load unloaded the first one's
		// objects.
		Sistema ().salirMenu ();
		Assert.Equal ("Galeria", Escena ());
		Sistema ().reiniciarNivel ();
		Host.Frame ();
		Assert.Equal ("Galeria", Escena ());
		Host.Frame (60);
		// One frame after the restart the scene is still Galeria; 60 frames later the current
		// level, 1_3, has been loaded again.
		Assert.Equal ("1_3", Escena ());
	}
}
