/*
 * Spins the object backwards about Y by a fixed 10 degrees each frame.
 */
using UnityEngine;

public class Giratorio_MORTAL : MonoBehaviour {

    float passo = -10;
    
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        transform.Rotate(0f, passo, 0f);

    }
}
