/*
 * Swaps a movable cell for its candidate target cells: clicking it hides it and shows every cell
 * tagged celda_posible, and clicking a candidate calls moveTo, which moves it there on x and z,
 * shows it again and hides the candidates.
 */
using UnityEngine;

public class CeldaMovible : MonoBehaviour
{
    public GameObject celdasPosibles;
    public GameObject[] allCeldas;
    // Start is called before the first frame update
    void Start()
    {
        // The candidates are cached while still active, because the tag search skips inactive
        // objects and they are hidden just below.
        allCeldas = GameObject.FindGameObjectsWithTag("celda_posible");
        foreach (GameObject celda in allCeldas)
        {
            celda.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        this.gameObject.SetActive(false);
        foreach (GameObject celda in allCeldas)
        {
            celda.GetComponent<CeldaPosible>().showCelda();
        }
    }

    public void showCelda()
    {
        this.gameObject.SetActive(true);
    }

    public void moveTo(GameObject celdaPosible)
    {
        transform.position = new Vector3(celdaPosible.transform.position.x, transform.position.y, celdaPosible.transform.position.z);
        showCelda();
        foreach (GameObject celda in allCeldas)
        {
            celda.GetComponent<CeldaPosible>().hideCelda();
        }
    }
}
