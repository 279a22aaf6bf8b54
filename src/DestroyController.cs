/*
 * Breakable object. Each player or enemy shot entering its trigger takes one from vida. At zero
 * the object is replaced by destrocos at the same position and rotation.
 */
using UnityEngine;

public class DestroyController: MonoBehaviour {

    public GameObject destrocos;
    public float vida = 5.0f;

    void Start () {
		
	}
	
	void Update () {
        if (vida <= 0)
        {
            Instantiate(destrocos, transform.position, transform.rotation);
            Destroy(gameObject);

        }
	}


    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "TiroPlayer" || col.tag == "TiroInimigo")
        {
            vida--;
        }
    }

}
