using UnityEngine;

/// <summary>
/// The gallery: of the episode panels among its children it shows the current one and hides the
/// others. The arrows (navegacionGaleria) step episodio_actual.
/// </summary>
public class galeria : MonoBehaviour
{
    public int episodio_actual = 1;

    // Update is called once per frame
    void Update()
    {
        foreach (Transform panel in transform)
        {
            galeriaEpisodio episodio = panel.GetComponent<galeriaEpisodio>();
            if (episodio != null)
            {
                panel.gameObject.SetActive(episodio.episodio == episodio_actual);
            }
        }
    }
}
