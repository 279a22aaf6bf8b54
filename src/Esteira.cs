/*
 * Scrolls the renderer's main texture sideways at 0.2 texture widths per second, so the belt
 * surface appears to move.
 */
using UnityEngine;

public class Esteira: MonoBehaviour {

    private Renderer renderizador;
    private float offSet;
    private float speed = 0.2f;

	void Start () {

        renderizador = GetComponent<Renderer>();

    }
	
	void Update () {

        // The offset comes from total elapsed time, so at 10 s it is -2. The local variable hides
        // the offSet field.
        float offSet = Time.time * speed;
        renderizador.material.mainTextureOffset = new Vector2(-offSet, 0);

	}
}
