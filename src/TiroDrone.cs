/*
 * Keeps a drone projectile at its spawn depth, removes it after roughly three seconds, and
 * destroys it on touching anything outside the listed tags.
 */
using UnityEngine;

public class TiroDrone : MonoBehaviour {

    int contador;
    float posicaoZ;

	
	void Start () {
        posicaoZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
        contador++;
        // Frame count times the current frame time approximates elapsed seconds; at a steady 60
        // fps the total passes 3 on frame 181.
        if (contador * Time.deltaTime > 3)
        {
            Destroy(gameObject);
        }
        if(transform.position.z != posicaoZ) {
            transform.position = new Vector3(transform.position.x, transform.position.y, posicaoZ);
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "TiroInimigo" 
            && col.tag != "PontoDirecao" 
            && col.tag != "ColisorDrone"
            && col.tag != "TiroNaoPega")
        { 
            Destroy(gameObject);
        }
           
    }
}
