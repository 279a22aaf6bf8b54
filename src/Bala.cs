/*
 * Destroys the bullet on any trigger contact except the player, its shield, enemy shots,
 * waypoints, drone colliders and "TiroNaoPega".
 */
using UnityEngine;

public class Bala : MonoBehaviour {

	
	void OnTriggerEnter (Collider col) {
	    if(col.tag != "Player"
            && col.tag != "EscudoPig"
            && col.tag != "TiroInimigo"
            && col.tag != "PontoDirecao"
            && col.tag != "ColisorDrone"
            && col.tag != "TiroNaoPega") {
            Destroy(gameObject);
        }
    }
}
