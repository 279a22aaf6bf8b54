/*
 * Camera follow. Each frame the camera eases toward a point 2 units above the player and 2 units
 * to one side along X, keeping Kamera's Z, at speed units per second. With no player assigned it
 * searches by tag and skips movement. actualPosition's X is clamped between the begin and end
 * restriction markers.
 */
using UnityEngine;

public class CameraAction : MonoBehaviour {

    public Transform Player;
    public Transform Kamera;
    public float speed;
    public Transform actualPosition;
    public Transform beginLevelRestriction;
    public Transform endLevelRestriction;

    float NextTimeToSearch = 0;
    float ZonaMorta = 0.02f;

    void Start()
    {
        // actualPosition starts at the camera's own starting position.
        actualPosition.position = transform.position;
    }

    void Update() {

        if (Player == null)
        {
            FindPlayer();
            return;
        }

        if(actualPosition.position.x <= beginLevelRestriction.position.x)
        {
            actualPosition.position = new Vector3(beginLevelRestriction.position.x, actualPosition.position.y, actualPosition.position.z);
        }

        if(actualPosition.position.x >= endLevelRestriction.position.x)
        {
            actualPosition.position = new Vector3(endLevelRestriction.position.x, actualPosition.position.y, actualPosition.position.z);
        }

        // Horizontal input picks the side. Above -0.02 the target is 2 units right of the player,
        // and below 0.02 it is 2 units left. Between those values both moves run in the same
        // frame, each stepping speed × deltaTime.
        float horizontal = Input.GetAxis("Horizontal");

        if (horizontal > -ZonaMorta)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(Player.position.x + 2f, Player.position.y + 2f, Kamera.position.z), speed * Time.deltaTime);
        }

        if (horizontal < ZonaMorta)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(Player.position.x - 2f, Player.position.y + 2f, Kamera.position.z), speed * Time.deltaTime);
        }        
    }

    void FindPlayer()
    {
        // Searches are spaced 0.5 s apart whether or not a player was found.
        if (NextTimeToSearch <= Time.time) {

            GameObject searchResult = GameObject.FindGameObjectWithTag("Player");
                if (searchResult != null)
                {
                    Player = searchResult.transform;
                }
               NextTimeToSearch = Time.time + 0.5f;
        }
	}
}
