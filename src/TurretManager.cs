/*
 * When a player shot enters this trigger, the first four turrets lose their Atirador component and
 * have their first child hidden. The icon object is also destroyed.
 */
using UnityEngine;

public class TurretManager : MonoBehaviour {

    [SerializeField] GameObject[] turret;
    GameObject[] miras;
    public GameObject icone;

	void Start () {

	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "TiroPlayer")
        {
            // The count is fixed at four, so turret must hold at least four entries.
            for (int a = 0; a < 4; a++)
            {
                Destroy(turret[a].GetComponent<Atirador>());
                turret[a].transform.GetChild(0).gameObject.SetActive(false);
                Destroy(icone);


            }
        }
    }
}
