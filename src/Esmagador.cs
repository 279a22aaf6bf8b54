/*
 * Moves a crusher up and down along its local Y axis between two heights. It plays a 3D sound at
 * the bottom of each stroke. While descending, it destroys any Player-tagged object that enters
 * its trigger.
 */
using UnityEngine;

public class Esmagador : MonoBehaviour {

    public float speedDown;
    public float speedUp;
    public bool desce;

    AudioSource au_esmagando;
    public AudioClip Som;
    int au_priority = 128;

	// Use this for initialization
	void Start () {

        // The audio source is created at runtime. It is fully 3D and audible out to 5 units.
        au_esmagando = gameObject.AddComponent<AudioSource>();
        au_esmagando.clip = Som;
        au_esmagando.spatialBlend = 1f;
        au_esmagando.priority = au_priority;;
        au_esmagando.volume = 0.8f;
        au_esmagando.maxDistance = 5f;

	}
	
	// Update is called once per frame
	void Update () {

		// desce flips to rising at or below 0.243 local Y and back to falling at or above 2.143.
		// Speeds are applied per frame, so one step can pass a bound before the flip.
		if (transform.localPosition.y <= 0.243f && desce == true)
        {
            desce = false;
            au_esmagando.Play();
        }
        else if(transform.localPosition.y >= 2.143 && desce == false)
        {
            desce = true;           
        }

        if(desce == true)
        {
            // Local Z is forced to 0 on every step.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - speedDown,0);
        }
        else if(desce == false)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + speedUp, 0);
        }
	}

    void OnTriggerEnter(Collider hit)
    {
        // Contact only kills during the downward stroke.
        if (hit.gameObject.tag == "Player" && desce == true)
        {
            Destroy(hit.gameObject);
        }
    }
}
