/*
 * Turns the gun toward the object passed to SetTarget, which Drone sends by BroadcastMessage, and
 * eases its local rotation back to identity when there is no target. Both turns blend by
 * Time.deltaTime * 5 per frame, so they slow as they near the goal.
 */
using UnityEngine;

public class GunDrone : MonoBehaviour {

    public GameObject target;
    Vector3 direcaoInicial;

	void Start () {
        direcaoInicial = transform.forward;
	}
	
	void Update () {
        Mirando();
	}
    public void SetTarget(GameObject _target) {
        target = _target;
    }

    public void ClearTarget() {
        target = null;
    }

    void Mirando() {

        if (target != null) {
            Vector3 direcao;
            direcao = target.transform.position - transform.position;

            transform.forward = Vector3.Slerp(transform.forward, direcao, Time.deltaTime * 5);
        }
        else {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Time.deltaTime * 5.0f);
        }
        
    }



}
