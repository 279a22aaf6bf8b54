/*
 * Opens a door when the player enters this trigger and closes it when the player leaves, firing
 * animator triggers named in the inspector, playing one sound and toggling the object named
 * "BlockDoor".
 */
using UnityEngine;

public class Porta_Automatica : MonoBehaviour {

    public string onTriggerEnterParametro;
    public string onTriggerExitParametro;
    GameObject colisorBloqueio;
    public Animator animatorPorta;

    AudioSource au_porta;
    int au_priority = 128;
    public AudioClip Som;

    // Use this for initialization
    void Start () {

        colisorBloqueio = GameObject.Find("BlockDoor");
        // The audio source is built at start, fully 3D and audible up to 5 units away.
        au_porta = gameObject.AddComponent<AudioSource>();
        au_porta.clip = Som;
        au_porta.spatialBlend = 1.0f;
        au_porta.priority = au_priority;
        au_porta.volume = 1.0f;
        au_porta.maxDistance = 5f;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (onTriggerEnterParametro != null)
            {
                animatorPorta.SetTrigger(onTriggerEnterParametro);

                au_porta.Play();

                // Deactivating the blocker lets the player through; leaving the trigger
                // reactivates it.
                colisorBloqueio.SetActive(false);
            }
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (col.tag == "Player")
        {
            if (onTriggerExitParametro != null)
            {
                animatorPorta.SetTrigger(onTriggerExitParametro);

                au_porta.Play();

                colisorBloqueio.SetActive(true);
            }
        }
    }
}
