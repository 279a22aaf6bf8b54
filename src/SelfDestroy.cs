/*
 * Plays a 3D sound on start and destroys its object after a count of frames rather than seconds.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{

	public float tempo = 5f;
	float cont;
	AudioSource au_BOOM;
	public int au_priority = 128;
	public AudioClip Som;

	// Use this for initialization
	void Start()
	{	
		au_BOOM = gameObject.AddComponent<AudioSource>();
		au_BOOM.clip = Som;
		au_BOOM.volume = 1.0f;
		au_BOOM.spatialBlend = 1.0f;
		au_BOOM.priority = au_priority;
		au_BOOM.maxDistance = 7f;

		cont = Time.deltaTime * 0.1f;
		au_BOOM.Play();
	}
	
	// Update is called once per frame
	void Update()
	{
		cont++;
		// cont rises by one per frame from near zero, so tempo 5 lasts about 50 frames.
		if (cont >= tempo * 10)
		{
			Destroy(this.gameObject);
		}

	}
}
