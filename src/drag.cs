/*
 * Lets the player tap a piece to turn it 90 degrees or drag it across the y = 0 plane, snapping it
 * to cell centres once every cell under it is free. Trigger callbacks keep listaTriggers and the
 * cells' ocupada flags in step, and Update compares that list with the child cell count each
 * frame. The PlayController on playController gates input through isModal and levelCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class drag : MonoBehaviour
{
    /// <summary>
    /// Overwritten at the end of each Update with the number of child transforms tagged
    /// celda_pieza, so a value set in the inspector does not last.
    /// </summary>
    public int casillas;
    /// <summary>
    /// Holds the free build cells the piece currently touches; the piece snaps when this count
    /// equals casillas.
    /// </summary>
    List<Collider> listaTriggers = new List<Collider>();
    public Plane groundPlane;
    public Transform markerObject;
    public bool dragging;
    public bool snapped;
    bool juegoActivo;
    float interseccion;
    float distancia;
    public GameObject playController;
    /// <summary>
    /// Offset from the cursor to the piece on the ground plane, refreshed while the piece is not
    /// held so the grab point stays under the cursor.
    /// </summary>
    float difX;
    float difZ;
    public float ancho = 3;
    float botonTimer;

    float giroDeseado;
    public float rotSpeed = 2500f;
    public float damping = 40f;

    public GameObject piezaFinal;
    public bool positionOnFinalActive;

    public Vector3 rotacionInicial;
    public Vector3 posicionInicial;

    public AudioSource audio;
    public AudioClip fichaRotar;
    public AudioClip fichaDown;



    // Start is called before the first frame update
    void Start()
    {
        giroDeseado = transform.eulerAngles.y;
        audio = GetComponent<AudioSource>();

        // Expects an object with the same name under /Piezas/FinalPos; Find returns null otherwise
        // and the next line throws.
        piezaFinal = GameObject.Find("/Piezas/FinalPos/" + transform.name);
        piezaFinal.SetActive(false);

        posicionInicial = transform.position;
        rotacionInicial = transform.localEulerAngles;

    }

    void OnMouseDrag()
    {
        if (!playController.GetComponent<PlayController>().isModal)
		{
            botonTimer++;
            if (botonTimer > 10)
            {
                dragging = true;
            }
        }
    }

    void OnMouseDown()
    {
        interseccion = Vector3.Distance(transform.position, Camera.main.transform.position);
    }

    void OnMouseUp()
    {
        if (!playController.GetComponent<PlayController>().levelCompleted && !playController.GetComponent<PlayController>().isModal)
        {
            dragging = false;

            // A release after 1 to 9 held frames counts as a tap and turns the target yaw by 90
            // degrees.
            if(botonTimer < 10 && botonTimer > 0)
            {
                giroDeseado += 90;
                playSound("ficharotar");
            }
            botonTimer = 0;

        }
        

    }

    void Update()
    {
        if (!playController.GetComponent<PlayController>().levelCompleted)
        {
            // Start sets the target from the current angle; each tap adds 90 with no wrap. A hint's
            // reset may set it back to 0, which still turns the piece.
            if (giroDeseado >= 0)
            {
                girarPieza();
            }
            
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);



            Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
            Vector3 groundPosition;
            groundPosition = new Vector3();

            if (groundPlane.Raycast(ray, out interseccion))
            {
                groundPosition = ray.GetPoint(interseccion);

                if(botonTimer == 0)
				{
                    difX = groundPosition.x-transform.position.x;
                    difZ = groundPosition.z - transform.position.z;
                }
                Vector3 posCorregida = new Vector3(groundPosition.x - difX, groundPosition.y, groundPosition.z - difZ);
                distancia = Vector3.Distance(posCorregida, transform.position);



                if (distancia > 0.8)
                {
                    dragging = true;
                }

                

                // For example, a piece with 3 celda_pieza children snaps only while 3 free build
                // cells are in listaTriggers.
                if (listaTriggers.Count == casillas)
                {
                    // Centres the piece on a cell: x 2.7 becomes 2.5 and x -0.3 becomes -0.5.
                    transform.position = new Vector3(Mathf.Floor(transform.position.x) + 0.5f, 0, Mathf.Floor(transform.position.z) + 0.5f);

                    if (snapped != true)
                    {
                        if (!playController.GetComponent<PlayController>().levelCompleted)
                        {
                            playSound("fichadown");
                        }

                    }
                    snapped = true;
                        
                }



                // A snapped piece ignores small moves and leaves its cell only once the cursor is
                // more than 0.8 units away.
                if ((dragging && !snapped) || (dragging && distancia > 0.8))
                {
                    transform.position = posCorregida;
                    transform.position = new Vector3(transform.position.x, 0, transform.position.z); snapped = false;



                }

            }
            else
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);

            }



            



            // Height shows the state: 0 when snapped, 0.2 when loose and 0.1 while being dragged
            // loose.
            if (!snapped)
            {
                transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            }

            if (dragging && !snapped)
            {
                transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
            }
            casillas = 0;
            foreach (Transform child in transform)
            {
                if (child.tag == "celda_pieza")
                {
                    casillas++;
                }
            }
        }
        // This sits outside the levelCompleted check, so the final pose is kept even after the
        // level ends.
        if(positionOnFinalActive == true)
        {
            transform.position = piezaFinal.transform.position;
            transform.rotation = piezaFinal.transform.rotation;
        }

    }

    void FixedUpdate()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        // Cells already ocupada are not counted, so a piece overlapping an occupied cell cannot
        // reach the snap count.
        if (col.tag == "celda_construible" && col.GetComponent<celda>().ocupada == false)
        {
            listaTriggers.Add(col.GetComponent<Collider>());
            if (snapped == true)
            {
                col.GetComponent<celda>().ocupada = true;
            }
            

        }
    }

    void OnTriggerStay(Collider col)
    {
        if(snapped && col.tag == "celda_construible")
        {
            col.GetComponent<celda>().ocupada = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        listaTriggers.Remove(col.GetComponent<Collider>());
        // Leaving a build cell frees it and unsnaps the piece unless the count still matches
        // casillas.
        if (col.tag == "celda_construible" && listaTriggers.Count != casillas)
        {
            col.GetComponent<celda>().ocupada = false;
            snapped = false;
        }
    }

    void girarPieza()
    {
        
        Quaternion desiredRotation = Quaternion.Euler(transform.eulerAngles.x, giroDeseado, transform.eulerAngles.z);
        // With damping 40 at 60 frames per second t is about 0.67, so each frame closes two thirds
        // of the remaining gap.
        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * damping);
    }

    public void resetPieza()
    {
        // Setting snapped puts the piece at height 0 on the next Update rather than at the loose
        // height.
        snapped = true;
        giroDeseado = rotacionInicial.y;
        transform.position = posicionInicial;
    }

    IEnumerator fadeIn()
    {
        int duracion = Random.Range(200, 400);
        // i rises 1 unit at 100/duracion per second, so duracion 300 lifts the piece from y -1 to
        // 0 in 3 s.
        for (float i = -1f; i < 0; i += Time.deltaTime * 100 / duracion)
        {
            if (i > 1)
            {
                i = 1;
            }
            this.transform.position = new Vector3(this.transform.position.x, i, this.transform.position.z);
            yield return null;
        }
    }

    void playSound(string sonido){
        switch (sonido)
        {
            case "fichadown":
                audio.clip = fichaDown;
                break;
            case "ficharotar":
                audio.clip = fichaRotar;
                break;
        }
        audio.Stop();
        audio.Play();
    }

    public void positionOnFinal()
    {
        positionOnFinalActive = true;
    }

}
