/*
 * Moves a CharacterController. On the ground, axis input is turned into world-space velocity
 * scaled by speed, and Jump sets the upward speed. Gravity is applied every frame.
 */
using UnityEngine;
public class Teste : MonoBehaviour {

    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;
    private Vector3 moveDirection = Vector3.zero;

    void Update() {        
        CharacterController controller = GetComponent<CharacterController>();

        if (controller.isGrounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;

        }
        // Gravity keeps adding up while airborne, so with gravity 20 and jumpSpeed 8 the rise ends
        // after 0.4 s.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);  
    }
}
