using UnityEngine;

public class CeldaPosible : MonoBehaviour
{
    public GameObject celdaMovible;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Moves the linked cell here; moveTo then hides every candidate, this one included.
    /// </summary>
    void OnMouseDown()
    {
        celdaMovible.GetComponent<CeldaMovible>().moveTo(this.gameObject);
    }


    public void showCelda()
    {
        this.gameObject.SetActive(true);
    }

    public void hideCelda()
    {
        this.gameObject.SetActive(false);
    }
}
