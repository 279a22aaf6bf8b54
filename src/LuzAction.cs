/*
 * Keeps this object at a fixed offset from the player, searching for a "Player"-tagged object at
 * most every half second while the reference is missing.
 */
using UnityEngine;

public class LuzAction : MonoBehaviour
{
	public Transform Player;
	private Vector3 offset;
	private float NextTimeToSearch;

	// Use this for initialization
	void Start ()
	{
		offset = transform.position - Player.transform.position;
		// Start snaps to the player's x and y with z set to zero; the next Update puts the
		// recorded offset back.
		transform.position = new Vector3 (Player.transform.position.x, Player.transform.position.y);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Player == null) {
			FindPlayer ();
			return;
		}
		transform.position = Player.transform.position + offset;
	}

	void FindPlayer()
	{
		if (NextTimeToSearch <= Time.time) {
			GameObject searchResult = GameObject.FindGameObjectWithTag ("Player");
			if (searchResult != null) {
				Player = searchResult.transform;
			}
			NextTimeToSearch = Time.time + 0.5f;
		}
	}
}
