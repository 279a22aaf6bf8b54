/*
 * Sweeps a turret's yaw back and forth between about 90 and 270 degrees. While the Mira component
 * reports colidiu, it fires along its barrel. The first contact fires at once and later shots come
 * from a frame counter. The looping shot sound stops once contact ends.
 */
using UnityEngine;

public class Atirador : MonoBehaviour {

    public GameObject Bcano;
    public GameObject Pcano;
    public GameObject Mira;
    public GameObject Tiro;
    public GameObject Projetil;
    public bool direita;
    public bool mirando;
    int contador;
    public float rotAtual;

    public int frequencia;
    public bool primeiroTiro = true;

    AudioSource au_tiro;
    public AudioClip Som;
    int au_priority = 128;

	// Use this for initialization
	void Start () {
        au_tiro = gameObject.AddComponent<AudioSource>();
        au_tiro.clip = Som;
        au_tiro.spatialBlend = 1;
        au_tiro.priority = au_priority;
        au_tiro.volume = 1;
        au_tiro.maxDistance = 5;
        au_tiro.loop = true;
	}
	
	// Update is called once per frame
	void Update () {
        GiraGiraGira();
        if (Mira.GetComponent<Mira>().colidiu)
        {
            if (primeiroTiro)
            {
                Atirar();
                primeiroTiro = false;
            }
            // Fires when the running total is a multiple of 10: frequencia 2 gives a shot every 5
            // frames, 3 every 10, and 0 fires every frame.
            contador += frequencia;
            if(contador % 10 == 0)
            {
                Atirar();
            }
        }
        if (!Mira.GetComponent<Mira>().colidiu)
        {
            au_tiro.Stop();
        }
	}

    void Atirar()
    {
        au_tiro.Play();
        // The shot keeps the prefab's own rotation and flies at 7 units per second along the line
        // from barrel base to tip.
        Tiro = Instantiate(Projetil, Bcano.transform.position, Projetil.transform.rotation) as GameObject;
        Vector3 dir = Pcano.transform.position - Bcano.transform.position;
        dir.Normalize();
        Tiro.GetComponent<Rigidbody>().velocity = dir * 7;   
    }

    void GiraGiraGira()
    {
        if (!mirando)
        {
            if (direita)
            {
                // The sweep reverses when yaw lands in [270, 273) while decreasing, or in [90, 93)
                // while increasing: a 3° step lands in such a window once, even on its edge.
                if (transform.localEulerAngles.y < 273)
                {
                    if (transform.localEulerAngles.y >= 270)
                    {
                        direita = false;
                    }
                }
            }
            else if (!direita)
            {
                if (transform.localEulerAngles.y < 93)
                {
                    if (transform.localEulerAngles.y >= 90)
                    {
                        direita = true;
                    }
                }

            }
            if (direita && !mirando)
            {
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y - 3, 0);
                // rotAtual sits 8 degrees past the new yaw in the direction of travel: yaw 180
                // stepping down becomes 177, with rotAtual 169. While mirando, the turret holds
                // that angle.
                rotAtual = transform.localEulerAngles.y - 8;
            }
            else if (!direita)
            {
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + 3, 0);
                rotAtual = transform.localEulerAngles.y + 8;
            }
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, rotAtual, 0);
        }
    }
}
