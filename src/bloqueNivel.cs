/*
 * Sets up one level button by comparing its chapter and level with the progress saved in
 * PlayerPrefs (default 1), marks the current level through the animator, and loads the scene named
 * "chapter_level" half a second after an unlocked button is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class bloqueNivel : MonoBehaviour
{
    public GameObject bloque;
    public GameObject celdaTexto;
    public GameObject bloqueTexto;
    public int chapter;
    public int level;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        // A level is unlocked when its chapter is earlier, or when it is at most the saved level:
        // with saved chapter 2 level 3, 1/5 opens and 2/4 stays locked.
        if ((chapter <= PlayerPrefs.GetInt("chapter", 1) && level <= PlayerPrefs.GetInt("level", 1))||chapter < PlayerPrefs.GetInt("chapter", 1))
        {
            bloque.SetActive(true);
        }
        else
        {
            bloque.SetActive(false);
        }
        celdaTexto.GetComponent<TextMesh>().text = level.ToString();
        bloqueTexto.GetComponent<TextMesh>().text = level.ToString();

        anim = bloque.GetComponent<Animator>();

        if (chapter == PlayerPrefs.GetInt("chapter", 1) && level == PlayerPrefs.GetInt("level", 1))
        {
            anim.SetBool("nivelActual", true);
        }
    }

    void OnMouseUp()
    {
        if (bloque.activeSelf)
        {
            anim.SetBool("bloquePulsado", true);
            StartCoroutine(cargarNivel());
        }
    }

    IEnumerator cargarNivel()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(chapter + "_" + level);
    }
}
