/*
 * Runs a level scene by checking each frame whether every cell tagged celda_construible is
 * occupied. On success it fades in the completion panel while the camera zooms. Buttons restart
 * the level, move on with saved progress, or leave to the Galeria scene, and level scene names are
 * built as episode_level. The camera opens by easing down from size 400, and restart zooms back
 * out from that recorded start size before reloading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class sistema : MonoBehaviour {
	public string episodio = "";
	public string nivel = "";
	public string episodioSiguiente = "";
	public string nivelSiguiente = "";

	public bool nivelCompletado;
	private GameObject[] lista;
	public GameObject panelNivelCompletado;
	public Camera camara;
	private float startSize;

	public bool juegoActivo;

	// Use this for initialization
	void Start () {
		// get list of construibles cell
		lista = GameObject.FindGameObjectsWithTag ("celda_construible");
		// Recomputes the environment lighting for the scene as it starts.
		DynamicGI.UpdateEnvironment ();
		StartCoroutine (camaraStart ());
	}

	// Update is called once per frame
	void Update () {
		// Recomputed from scratch every frame, so a cell that becomes unoccupied turns the flag
		// back off.
		nivelCompletado = true;

		foreach (GameObject g in lista) {
			if (g.GetComponent<celda> ().ocupada == false) {
				nivelCompletado = false;
			}
		}

		if (nivelCompletado) {
			mostrarMensajeCompletado ();
		}
	}

	private void mostrarMensajeCompletado(){
		// The panel's active state keeps the fade and zoom from restarting each frame while the
		// level stays complete.
		if (!panelNivelCompletado.gameObject.activeSelf) {
			panelNivelCompletado.gameObject.SetActive (true);
			StartCoroutine (fadeIn (panelNivelCompletado));
			StartCoroutine (camaraIn ());
		}
	}

	public void reiniciarNivel(){
		StartCoroutine (camaraEnd ());
	}

	public void siguienteNivel() {
		// Saved progress only ever rises: a later episode saves its level too, the same episode only
		// a higher level. int.Parse throws on empty or non-numeric fields.
		if (PlayerPrefs.GetInt ("episodio") < int.Parse (episodioSiguiente)) {
			PlayerPrefs.SetInt ("episodio", int.Parse (episodioSiguiente));
			PlayerPrefs.SetInt ("nivel", int.Parse (nivelSiguiente));
		}
		if (PlayerPrefs.GetInt ("episodio") == int.Parse (episodioSiguiente) && PlayerPrefs.GetInt ("nivel") < int.Parse (nivelSiguiente)) {
			PlayerPrefs.SetInt ("nivel", int.Parse (nivelSiguiente));
		}
		SceneManager.LoadScene (episodioSiguiente + "_" + nivelSiguiente);
	}

	public void cargarNivel(int episodio, int nivel) {
		SceneManager.LoadScene (episodio + "_" + nivel);
	}

	public void salirMenu(){
		SceneManager.LoadScene ("Galeria");
	}

	IEnumerator fadeIn(GameObject objeto) {
		// The step comes from the first frame's deltaTime, so the fade to full alpha takes roughly
		// one second at a steady frame rate.
		float velocidadFade = Time.deltaTime / 1;
		objeto.gameObject.GetComponent<CanvasGroup> ().alpha = 0f;
		for (float i = 0f; i < 1f; i += velocidadFade) {
			objeto.gameObject.GetComponent<CanvasGroup> ().alpha = i;
			yield return null;
		}
	}

	IEnumerator camaraIn() {
		for (float i = camara.orthographicSize; i < 10f; i += Time.deltaTime / 2) {
			camara.orthographicSize = i;
			yield return null;
		}
	}

	IEnumerator camaraStart() {
		startSize = camara.orthographicSize;
		for (float i = 400f; i > startSize; i -= Time.deltaTime * (i - startSize + 0.1f) * 2.5f) {
			camara.orthographicSize = i;
			yield return null;
		}
		camara.orthographicSize = startSize;
	}

	IEnumerator camaraEnd() {
		// Each frame multiplies the size by about 1 + 10 × deltaTime (1.2 at 0.02 s), starting
		// from the size recorded by camaraStart, then reloads the current scene.
		for (float i = startSize; i < 400f; i += Time.deltaTime * i * 10) {
			camara.orthographicSize = i;
			yield return null;
		}
		SceneManager.LoadScene (episodio + "_" + nivel);
	}

}
