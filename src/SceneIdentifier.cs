/*
 * Holds scene flags that Respawn copies onto each newly spawned player.
 */
using UnityEngine;

public class SceneIdentifier : MonoBehaviour
{

	public bool armado;
	public bool calcado;
}
