/*
 * Records the distance from the main camera to this object when it is pressed; every other mouse,
 * frame and trigger handler here is empty, so nothing else happens.
 */
using UnityEngine;

public class dragCelda : MonoBehaviour
{
    float interseccion;
    bool dragging;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnMouseDrag()
    {
        
    }

    void OnMouseDown()
    {
        interseccion = Vector3.Distance(transform.position, Camera.main.transform.position);
    }

    void OnMouseUp()
    {

    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        
    }

    void OnTriggerStay(Collider col)
    {
        
    }

    void OnTriggerExit(Collider col)
    {
        
    }
}
