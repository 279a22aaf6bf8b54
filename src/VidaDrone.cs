/*
 * Counts hits from "TiroPlayer" triggers and tints the drone's six renderers red on each hit,
 * restoring white after about half a second. When vidaDrone reaches zero it destroys prefabDrone.
 */
using UnityEngine;

public class VidaDrone : MonoBehaviour {
    public float vidaDrone;

    public GameObject prefabDrone;
    public  Renderer corpo, turbina, arma1, arma2, porta1, porta2;
    public int cont;


    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {
        if (vidaDrone <= 0) {
            Destroy(prefabDrone);
        }

        VoltaCor();
    }

    void OnTriggerEnter(Collider col) {

        if (col.tag == "TiroPlayer") {
            vidaDrone--;
            corpo.material.SetColor("_Color", Color.red);
            turbina.material.SetColor("_Color", Color.red);
            arma1.material.SetColor("_Color", Color.red);
            arma2.material.SetColor("_Color", Color.red);
            porta1.material.SetColor("_Color", Color.red);
            porta2.material.SetColor("_Color", Color.red);
        }
    }

    void VoltaCor() {

        // The red tint also switches the timer on. cont is not reset by a new hit, so further hits
        // while the drone is red do not extend the half second. At 60 fps the white returns on
        // about the 30th red frame.
        if(corpo.material.color == Color.red) {
            cont++;
            if (cont * Time.deltaTime >= 0.5f) {
                corpo.material.SetColor("_Color", Color.white);
                turbina.material.SetColor("_Color", Color.white);
                arma1.material.SetColor("_Color", Color.white);
                arma2.material.SetColor("_Color", Color.white);
                porta1.material.SetColor("_Color", Color.white);
                porta2.material.SetColor("_Color", Color.white);
                cont = 0;
            }

        }
    }
}
