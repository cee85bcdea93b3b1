using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class celda : MonoBehaviour
{
    public bool ocupada;
    private MeshRenderer mesh;
    // Start is called before the first frame update
    void Start()
    {
        mesh = GetComponentInChildren<MeshRenderer>();

        // Starts fully transparent so fadeIn brings it in from nothing.
        mesh.material.color = new Color(1,1,1,0);

        StartCoroutine(fadeIn());

        ocupada = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator fadeIn()
	{
        // Each cell gets its own duration: i covers 1.5 at 100/duracion per second, so duracion
        // 150 takes 2.25 s.
        int duracion = Random.Range(100, 200);
        for (float i = -0.5f; i < 1f; i += Time.deltaTime * 100 / duracion)
        {
            if (i > 1)
            {
                i = 1;
            }
            mesh.material.color = new Color(1, 1, 1, i);

            mesh.transform.localScale = new Vector3(i / 10 + 0.004f,0.104f, i / 10 + 0.004f);
            yield return null;
        }
    }

}
