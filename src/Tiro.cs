/*
 * Projectile that removes itself after about five seconds of frames, or on trigger contact that
 * passes the tag check.
 */
using UnityEngine;

public class Tiro : MonoBehaviour {

    int contador = 0;

    void Start () {
		
	}
    void Update() {

        contador = contador + 1;

        // Frame count times the current delta. At a steady 60 fps, 300 frames make 5 s.
        if (contador * Time.deltaTime > 5f)
        {
            Destroy(gameObject);
        }
    }

     void OnTriggerEnter(Collider hit)
    {
        if (hit.tag != "Atirador" && hit.tag != "TiroNaoPega" && hit.tag != "TiroPlayer")
        {
            Destroy(gameObject);
        }

        
    }
}
