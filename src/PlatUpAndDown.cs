/*
 * Moves a platform along its local forward axis at MovSpeed units per second. It reverses
 * direction each time it enters a trigger tagged PlatEnd.
 */
using UnityEngine;

public class PlatUpAndDown : MonoBehaviour {

    public float MovSpeed ; 
    bool bateu = false;

	void Start () {
		
	}
	
	void Update () {

        transform.Translate(Vector3.forward * MovSpeed * Time.deltaTime);

    }
    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "PlatEnd")
        {
            bateu = true;

            if (bateu)
            {
                // Negating the speed reverses travel, so 2 becomes -2. Each PlatEnd entered flips
                // it once.
                MovSpeed = -1 * MovSpeed;
            }
        }
    }
    void OnTriggerExit(Collider hit)
    {
        if (hit.tag == "PlatEnd")
        {
            bateu = false;
        }
    }

}
