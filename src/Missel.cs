/*
 * Missile that turns toward the object tagged EscudoPig every frame, while there is one, and moves
 * forward at 5 units per second. It removes itself after about five seconds of frames or on any
 * trigger contact.
 */
using UnityEngine;

public class Missel : MonoBehaviour
{
    public GameObject Jogador;
    int contador;

    void Start()
    {
        // The target is looked up once, when the missile spawns.
        Jogador = GameObject.FindGameObjectWithTag("EscudoPig");
    }

    void Update()
    {
        if (Jogador != null)
            transform.LookAt(Jogador.transform.position);
        transform.Translate(Vector3.forward * Time.deltaTime * 5f);

        contador = contador + 1;
        {

            if (contador * Time.deltaTime > 5f)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider hit)
    {
        Destroy(gameObject);
    }
}
