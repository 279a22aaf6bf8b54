/*
 * Plays BarulhoBotao as a one-shot on source whenever OnHover is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPlay : MonoBehaviour {

    public AudioSource source;
    public AudioClip BarulhoBotao;
    
    public void OnHover()
    {
        source.PlayOneShot(BarulhoBotao);
    }
}
