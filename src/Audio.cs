/*
 * Plays BarulhoBotao once on source each time OnHover is called.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

    public AudioSource source;
    public AudioClip BarulhoBotao;
	
    public void OnHover()
    {
        source.PlayOneShot(BarulhoBotao);
    }
}
