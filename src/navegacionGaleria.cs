/*
 * On release, moves the grandparent galeria's episodio_actual by accionNivel; each frame, a
 * control with accionNivel -1 drops to local y -1 while the parent galeriaEpisodio shows episodio
 * 1, and otherwise stays at -0.49.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class navegacionGaleria : MonoBehaviour
{
    public int accionNivel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.parent.GetComponent<galeriaEpisodio>().episodio == 1 && accionNivel == -1)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -1, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -0.49f, transform.localPosition.z);
        }

    }

    void OnMouseUp()
    {
        transform.parent.parent.GetComponent<galeria>().episodio_actual += accionNivel;
        // Only 0 is lifted: starting from 1 with -1 the result is 0, which becomes 1.
        if(transform.parent.parent.GetComponent<galeria>().episodio_actual == 0)
        {
            transform.parent.parent.GetComponent<galeria>().episodio_actual = 1;
        }
    }
}
