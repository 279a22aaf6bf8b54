/*
 * Aiming zone for a turret. While a Player-tagged collider is inside, it sets mirando on the
 * Atirador of Cano. On exit it clears mirando and sets primeiroTiro again.
 */
using UnityEngine;

public class Mira : MonoBehaviour
{
    public bool colidiu = false;

    public GameObject Cano;

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider hit) {
        if (hit.tag == "Player" )
        {
            colidiu = true;
            // Cano must carry an Atirador component, because it is fetched on every enter and
            // exit.
            Cano.GetComponent<Atirador>().mirando = true;
        }
    }

    void OnTriggerExit(Collider hit)
    {
        if(hit.tag == "Player")
        {
            colidiu = false;
            Cano.GetComponent<Atirador>().mirando = false;
            Cano.GetComponent<Atirador>().primeiroTiro = true;

        }
    }

}
