/*
 * Spins about Y each frame by the first frame's deltaTime × 60 degrees.
 */
using UnityEngine;

public class SpinPig : MonoBehaviour {

    float tempo;

	void Start () {
        tempo = Time.deltaTime * 60;
	}
	
	void Update () {
        transform.Rotate(Vector3.up * tempo);
	}
}
