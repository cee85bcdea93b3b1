/*
 * Runs one puzzle level. It zooms the camera in at start and checks each frame whether every
 * buildable cell is occupied. On success it saves progress through the GameManager, plays a sound
 * and zooms in before fading in the completion modal. The restart, main-menu and hint modals share
 * one isModal flag, which each Update recomputes from their active state; this stops a second
 * modal opening over another. Hints snap movable pieces to their final spots in child order, and
 * leaving a level zooms out to size 400 before the GameManager loads the same or the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayController : MonoBehaviour {
	/// <summary>
	/// Cells tagged celda_construible, found once at Start. The level counts as complete when each
	/// has its celda component marked ocupada.
	/// </summary>
	private GameObject[] buildableCells;
	/// <summary>
	/// Set in Awake so other scripts can reach the controller during their Start; the instance that
	/// wakes last holds it.
	/// </summary>
	public static PlayController sharedInstance;
	public int chapter;
	public int level;
	public int nextChapter;
	public int nextLevel;
	public bool levelCompleted;
	public GameObject levelCompletedModal;
	public GameObject levelResetModal;
	public GameObject goToMainMenuModal;
	public GameObject showHintModal;
	public GameObject movablePieces;
	public Camera gameCamera;
	public GameObject showHintButton;
	private float cameraStartSize;
	/// <summary>
	/// Index of the next movable child a hint will place. Restart and next-level set it back to
	/// zero.
	/// </summary>
	private int hintCounter;
	public bool isModal;
	public AudioClip audioLevelComplete;
	private AudioSource audioPlayer;

	void Awake() {
		sharedInstance = this;
	}

	void Start () {
		//variables privadas
		buildableCells = GameObject.FindGameObjectsWithTag ("celda_construible");
		StartCoroutine (gameCameraStart ());
		movablePieces = GameObject.Find ("Movable");
		hintCounter = 0;
		audioPlayer = this.gameObject.AddComponent<AudioSource> ();
	}

	void Update () {
		checkLevelCompleted ();

		// With five movable pieces the button stays active while hintCounter is 0 to 3, so the
		// last piece is never placed by a hint.
		if (hintCounter < movablePieces.transform.childCount - 1) {
			showHintButton.GetComponent<Button> ().interactable = true;
		} else {
			showHintButton.GetComponent<Button> ().interactable = false;
		}

		if (levelCompletedModal.activeSelf || levelResetModal.activeSelf || goToMainMenuModal.activeSelf || showHintModal.activeSelf) {
			isModal = true;
		} else {
			isModal = false;
		}
	}


	private void checkLevelCompleted() {
		// Once levelCompleted is set the scan stops, so progress is saved and the modal started a
		// single time. With no buildable cells allFilled stays true and the level completes at
		// once.
		if (!levelCompleted) {
			bool allFilled = true;
			foreach (GameObject celda in buildableCells) {
				if (celda.GetComponent<celda> ().ocupada == false) {
					allFilled = false;
				}
			}
			if (allFilled) {
				levelCompleted = true;
				GameManager.sharedInstance.SaveStatusOnPrefs (nextChapter, nextLevel);
				showLevelCompletedModal ();
			}
		}
	}

	private void showLevelCompletedModal() {
		if (levelCompleted && !isModal) {
			// The modal's TextLevel label shows the finished level as chapter#level, for example
			// 2#5.
			levelCompletedModal.transform.Find ("TextLevel").GetComponent<Text> ().text = chapter + "#" + level;
			audioPlayer.clip = audioLevelComplete;
			audioPlayer.Play ();
			StartCoroutine (gameCameraIn());
		}

	}

	public void showRestartLevelModal() {
		if (!isModal) {
			levelResetModal.SetActive (true);
			StartCoroutine (fadeIn (levelResetModal));
		}
	}

	public void restartLevel(GameObject modalOfOrigin) {
		StartCoroutine (gameCameraEnd ());
		StartCoroutine(fadeOut(modalOfOrigin));
		hintCounter = 0;
	}

	public void closeRestartLevelModal() {
		StartCoroutine(fadeOut(levelResetModal));
	}

	public void showGoToMainMenuModal() {
		if (!isModal) {
			goToMainMenuModal.SetActive (true);
			StartCoroutine (fadeIn (goToMainMenuModal));
		}
	}

	public void closeGoToMainMenuModal() {
		StartCoroutine(fadeOut(goToMainMenuModal));
	}

	public void goToMainMenu() {
		SceneManager.LoadScene ("MenuPrincipal");
	}

	public void showShowHintModal() {
		if (!isModal) {
			showHintModal.SetActive (true);
			StartCoroutine (fadeIn (showHintModal));
		}
	}

	public void closeShowHintModal() {
		StartCoroutine(fadeOut(showHintModal));
	}

	public void showHint() {
		// The video is shown only if it is loaded, but the hint modal closes either way; no hint
		// is applied in this method.
		if (GameManager.sharedInstance.rewardBasedVideo.IsLoaded()) {
			GameManager.sharedInstance.rewardBasedVideo.Show();
		}
		closeShowHintModal ();
	}

	public void executeHint() {
		//cáculo de siguiente pieza a resolver
		if (hintCounter < movablePieces.transform.childCount - 1) {
			// Every piece from the hint index onward goes back to its start before the hinted
			// piece is placed, so pieces the player moved are cleared while earlier hinted pieces
			// stay.
			for (int i = hintCounter; i < movablePieces.transform.childCount; i++) {
				movablePieces.transform.GetChild (i).transform.GetComponent<drag> ().resetPieza ();
			}
			movablePieces.transform.GetChild (hintCounter).GetComponent<drag>().positionOnFinal();
			hintCounter++;
		}
	}

	public void goToNextLevel() {
		StartCoroutine (gameCameraNextLevel ());
		StartCoroutine(fadeOut(levelCompletedModal));
		hintCounter = 0;
	}


	// funciones coroutine

	IEnumerator fadeOut(GameObject objeto) {
		// The step is fixed from the first frame's deltaTime: at 0.02 s it is 0.1 alpha per frame,
		// so fading from 0.8 takes eight frames.
		float velocidadFade = Time.deltaTime / 0.2f;
		Vector3 originalPos = objeto.gameObject.transform.position;
		for (float i = 0.8f; i > 0f; i -= velocidadFade) {
			objeto.gameObject.GetComponent<CanvasRenderer> ().SetAlpha (i);
			// The panel drifts up from 6 to nearly 30 units above its spot, then snaps back before
			// it is hidden.
			objeto.gameObject.transform.position = new Vector3 (originalPos.x, originalPos.y + 30 - i * 30, originalPos.z);
			yield return null;
		}
		objeto.gameObject.GetComponent<CanvasRenderer> ().SetAlpha (0f);
		objeto.gameObject.transform.position = new Vector3 (originalPos.x, originalPos.y, originalPos.z);
		objeto.SetActive (false);
	}

	IEnumerator fadeIn(GameObject objeto) {
		// At 0.02 s per frame the step is about 0.033, so the fade to 0.8 alpha takes about 24
		// frames while the panel rises from 30 to 6 units below its spot.
		float velocidadFade = Time.deltaTime / 0.6f;
		Vector3 originalPos = objeto.gameObject.transform.position;
		objeto.gameObject.SetActive (true);
		for (float i = 0f; i < 0.8f; i += velocidadFade) {
			objeto.gameObject.GetComponent<CanvasRenderer> ().SetAlpha (i);
			objeto.gameObject.transform.position = new Vector3 (originalPos.x, originalPos.y - 30 + i * 30, originalPos.z);
			yield return null;
		}
		objeto.gameObject.GetComponent<CanvasRenderer> ().SetAlpha (0.8f);
		objeto.gameObject.transform.position = new Vector3 (originalPos.x, originalPos.y, originalPos.z);
	}

	IEnumerator gameCameraIn() {
		for (float i = gameCamera.orthographicSize; i > 4f; i -= Time.deltaTime / 8) {
			gameCamera.orthographicSize = i;
			// A click during the zoom opens the modal early. Once the modal is active, Update sets
			// isModal and the check after the loop no longer fires.
			if (Input.GetMouseButtonDown (0) && levelCompleted && !isModal) {
				StartCoroutine (fadeIn (levelCompletedModal));
			}
			yield return null;
		}
		if (levelCompleted && !isModal) {
			StartCoroutine (fadeIn (levelCompletedModal));
		}
	}

	IEnumerator gameCameraStart() {
		float cameraStartSize = gameCamera.orthographicSize;
		// The step shrinks with the distance left: with a start size of 5 and deltaTime 0.02 the
		// first step is about 19.8. The added 0.1 keeps the step above zero so the loop ends.
		for (float i = 400f; i > cameraStartSize; i -= Time.deltaTime * (i - cameraStartSize + 0.1f) * 2.5f) {
			gameCamera.orthographicSize = i;
			yield return null;
		}
	}

	IEnumerator gameCameraEnd() {
		// Each step grows with the current size, so the zoom-out speeds up toward 400, and the
		// level reloads only after it finishes.
		for (float i = gameCamera.orthographicSize; i < 400f; i += Time.deltaTime * (i - cameraStartSize + 0.1f) * 20) {
			gameCamera.orthographicSize = i;
			yield return null;
		}
		GameManager.sharedInstance.LoadLevel (chapter, level, true);
	}

	IEnumerator gameCameraNextLevel() {
		for (float i = gameCamera.orthographicSize; i < 400f; i += Time.deltaTime * (i - cameraStartSize + 0.1f) * 20) {
			gameCamera.orthographicSize = i;
			yield return null;
		}
		GameManager.sharedInstance.LoadLevel (nextChapter, nextLevel, false);
	}
}
