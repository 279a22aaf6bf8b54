/*
 * Flies the drone through the percursoLivre waypoints in a loop and fires paired projectiles while
 * an "EscudoPig" collider stays in its trigger. Trigger callbacks set the state that Update
 * consumes. "PontoDirecao" advances the waypoint index and mirrors the heading. "Player" sets
 * prontoAtirar. "EscudoPig" sets avistouPlayer and broadcasts SetTarget so aiming scripts such as
 * GunDrone turn toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Drone : MonoBehaviour {

    public GameObject TiroDrone;
    public GameObject Projetil;
    public GameObject BaseArma, PontaArma;
    public GameObject BaseArma2, PontaArma2;
    public GameObject gunDrone;
    public float droneSpeed;
    public List<Transform>  percursoLivre;
    private List<Transform> percursoAtual;
    private Animator droneAnim;
    private bool avistouPlayer;
    private bool prontoAtirar;
    public float cadenciaTiro = 10;
    private bool facingRight;
    private Transform pontoAtual;
    private int contador;
    public int contadorTempo;
    private AudioSource au_tiro;
    public AudioClip Som;
    private int au_priority = 128;


    void Start()
    {
        au_tiro = gameObject.AddComponent<AudioSource>();
        au_tiro.clip = Som;
        au_tiro.spatialBlend = 1;
        au_tiro.priority = au_priority;
        au_tiro.volume = 1;
        au_tiro.maxDistance = 5;
        au_tiro.loop = false;
        au_tiro.pitch = 3;

        // percursoLivre must hold at least one Transform, or this indexing throws before any
        // movement.
        pontoAtual = percursoLivre[0];
        facingRight = false;
        contadorTempo = 0;
    }
	
	void Update () {

        // When neither prontoAtirar nor avistouPlayer is set, both MoveTowards steps run, so the
        // drone covers up to twice droneSpeed per second. Touching "Player" removes this step, and
        // a sighted shield replaces the second one with Alerta.
        if(!prontoAtirar) {
            transform.position = Vector3.MoveTowards(transform.position, pontoAtual.position, droneSpeed * Time.deltaTime);
        }
        if(!avistouPlayer) {
            BroadcastMessage("ClearTarget");
            transform.position = Vector3.MoveTowards(transform.position, pontoAtual.position, droneSpeed * Time.deltaTime);
        }
        else {
            Alerta();
        }
        
        // This is read after moving, so a waypoint change from OnTriggerEnter is used from the
        // next frame.
        pontoAtual = percursoLivre[contador];
        contadorTempo++;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "PontoDirecao")
        {
            // With three waypoints the index runs 0, 1, 2, and then 3 wraps back to 0.
            contador++;
            Flip();
            if (contador >= percursoLivre.Count)
            {
                contador = 0;
            }
        }
        if(col.tag == "Player")
        {
            prontoAtirar = true;
        }
    }

    void OnTriggerStay(Collider col) {
        if(col.tag == "EscudoPig") {
            avistouPlayer = true;
            BroadcastMessage("SetTarget",col.gameObject);
        }
    }

    void OnTriggerExit(Collider col) {

        if(col.tag == "Player") {
            prontoAtirar = false;
            au_tiro.Stop();
        }
        if(col.tag == "EscudoPig") {
              
            avistouPlayer = false;
            BroadcastMessage("ClearTarget");
            
        }
    }
    void Alerta() {
        // contadorTempo counts frames, so with cadenciaTiro 10 a volley leaves on frames 0, 10, 20
        // and so on, paced by frame rate rather than time. Clearing avistouPlayer after a volley
        // means OnTriggerStay must report the shield again before the next volley.
        if (contadorTempo % cadenciaTiro == 0 && avistouPlayer) {
            au_tiro.Play();
            TiroDrone = Instantiate(Projetil, PontaArma.transform.position, PontaArma.transform.rotation) as GameObject;
            Vector3 direcao = PontaArma.transform.forward;
            direcao.Normalize();
            TiroDrone.GetComponent<Rigidbody>().velocity = direcao * 10;

            TiroDrone = Instantiate(Projetil, PontaArma2.transform.position, PontaArma2.transform.rotation) as GameObject;
            direcao = PontaArma2.transform.forward;
            direcao.Normalize();
            TiroDrone.GetComponent<Rigidbody>().velocity = direcao * 10;
            avistouPlayer = false;
        }

    }
    void Flip() {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        // Negating the yaw mirrors the heading; for example, a yaw of 90 becomes -90, which Unity
        // reports as 270.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, 
            -transform.eulerAngles.y, transform.eulerAngles.z);
        transform.localScale = theScale;
    }

}
