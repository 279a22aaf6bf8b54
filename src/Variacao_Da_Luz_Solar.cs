/*
 * Makes a light flicker. Every TaxaAtualizacao seconds it picks a random target between ValMin and
 * ValMax. Each frame it eases the intensity toward that target.
 */
using UnityEngine;

public class Variacao_Da_Luz_Solar : MonoBehaviour {

    public Light Luz;
    public float ValMax;
    public float ValMin;
    public float ValorAlvo;
    public float TaxaAtualizacao = 1f;

	void Start () {
        InvokeRepeating("AtualizaValorAlvo", TaxaAtualizacao, TaxaAtualizacao);
	}

    void AtualizaValorAlvo()
    {
        ValorAlvo = Random.Range(ValMin,ValMax);
    }

    void Update ()
    {
        // Lerp by deltaTime closes that fraction of the gap, so at 60 fps it closes about 1.7% per
        // frame.
        Luz.intensity = Mathf.Lerp(Luz.intensity, ValorAlvo, Time.deltaTime);	
	}
}
