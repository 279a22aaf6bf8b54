/*
 * Rotates the light's object about Y by passo degrees every frame.
 */
using UnityEngine;

public class ROTACAO_LUZ : MonoBehaviour {

    public float passo;
   

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        transform.Rotate(0f, passo, 0f);
	}
}
