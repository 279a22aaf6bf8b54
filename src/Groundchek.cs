/*
 * Sets ground and conveyor flags from trigger contacts on the feet object; ComportamentoPorca
 * reads them every frame.
 */
using UnityEngine;

public class Groundchek : MonoBehaviour {

    public bool aterrado;
    public bool esteirado;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //funcao para pegar chao
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Chao")
        {
            aterrado = true;
        }
        if (col.tag == "Esteira")
        {
            aterrado = true;
            esteirado = true;
        }
        if (col.tag == "PlataformaMovel")
        {
            aterrado = true;
            // Any "PlataformaMovel" object needs a PlatGira component, which is marked as stepped
            // on.
            col.gameObject.GetComponent<PlatGira>().sendoPisada = true;
        }


    }

    //funcao para ver se n ta mais no chao
    void OnTriggerExit(Collider col)
    {
        // The flags are plain booleans, so leaving one ground collider clears aterrado even while
        // another still overlaps.
        if (col.tag == "Chao")
        {
            aterrado = false;
        }
        if (col.tag == "Esteira")
        {
            aterrado = false;
            esteirado = false;      
        }
        if (col.tag == "PlataformaMovel")
        {
            aterrado = false;
        }

    }
}
