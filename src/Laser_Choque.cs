/*
 * Switches a shock laser on and off forever. Two coroutines start each other in turn. One plays
 * the particle effect and looping 3D sound and enables the damage collider for frequenciaLaser
 * seconds. The other stops all three for the same length of time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser_Choque : MonoBehaviour {

    [SerializeField]bool laserVisivel;
    [SerializeField]float frequenciaLaser;
    [SerializeField]ParticleSystem laser;
    [SerializeField]Collider laserCollider;

    AudioSource au_choque;
    public AudioClip Som;
    public int au_priority = 128;

    // Use this for initialization
    void Start () {

        au_choque = gameObject.AddComponent<AudioSource>();
        au_choque.clip = Som;
        au_choque.spatialBlend = 1f;
        au_choque.priority = au_priority;
        // The sound loops so it lasts the whole on phase until ApagaLaser stops it.
        au_choque.loop = true;
        au_choque.maxDistance = 5f;

        // The cycle is started once here, after the audio source exists, and the two coroutines
        // keep it running with no work in Update.
        StartCoroutine("MostrarLaser");
    }

    // Update is called once per frame
    void Update () {
		
	}
   

    /// <summary>
    /// Each half starts the other before it finishes. With frequenciaLaser at 1.5, one full on-off
    /// cycle takes 3 seconds.
    /// </summary>
    IEnumerator MostrarLaser()
    {
        if (laserVisivel)
        {
            yield return null;
        }
        laserVisivel = true;

        laser.Play();
        au_choque.Play();
        laserCollider.enabled = true;       
        yield return new WaitForSeconds(frequenciaLaser);

        StartCoroutine("ApagaLaser");
        laserVisivel = false;
    }
    IEnumerator ApagaLaser()
    {       
        laser.Stop();
        au_choque.Stop();
        laserCollider.enabled = false;
        yield return new WaitForSeconds(frequenciaLaser);

        StartCoroutine("MostrarLaser");
    }
}
