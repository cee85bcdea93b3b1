using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds a reference to its parent block; cargarNivel does nothing.
/// </summary>
public class bloqueNivelMesh : MonoBehaviour
{
    public GameObject bloquePadre;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

	public void cargarNivel()
	{
	}

	
}
