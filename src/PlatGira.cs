/*
 * Spins this platform about its y axis each frame and carries the tagged player along by parenting
 * it while sendoPisada is set, releasing it once the player's Groundcheck reports not grounded.
 */
using UnityEngine;

public class PlatGira : MonoBehaviour
{

	public float passo;
	public GameObject Jogador;
	public bool sendoPisada = false;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Jogador == null) {
			
			Jogador = GameObject.FindGameObjectWithTag ("Player");
		}
		transform.Rotate (0, -passo, 0);
		if (Jogador == null) {
			return;
		}
		if (sendoPisada == true) {
			Jogador.transform.SetParent (transform);
		}
		if (Jogador.transform.FindChild("Groundcheck").GetComponent<Groundchek>().aterrado == false) {
			Jogador.transform.parent = null;
			sendoPisada = false;
		}
	}
}
