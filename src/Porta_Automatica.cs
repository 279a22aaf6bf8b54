using UnityEngine;

public class Porta_Automatica : MonoBehaviour {

    public string onTriggerEnterParametro;
    public string onTriggerExitParametro;
    GameObject colisorBloqueio;
    public Animator animatorPorta;

    AudioSource au_esmagando;
    int au_priority = 128;
    public AudioClip Som;

    // Use this for initialization
    void Start () {

        colisorBloqueio = GameObject.Find("BlockDoor");
        au_esmagando = gameObject.AddComponent<AudioSource>();
        au_esmagando.clip = Som;
        au_esmagando.spatialBlend = 1.0f;
        au_esmagando.priority = au_priority;
        au_esmagando.volume = 1.0f;
        au_esmagando.maxDistance = 5f;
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

                au_esmagando.Play();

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

                au_esmagando.Play();

                colisorBloqueio.SetActive(true);
            }
        }
    }
}
