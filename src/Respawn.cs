/*
 * Tracks checkpoints and respawns the player. Each time the player enters this trigger, a flag is
 * set, and the next Update uses it to make the next SpawnPoints entry current and disable the
 * matching collider. Whenever no "Player"-tagged object exists, Update instantiates PlayerPrefab
 * at the current spawn point. It then copies armado and calcado from the SceneIdentifier on the
 * "SceneID" object.
 */
using UnityEngine;
using System.Collections;

public class Respawn : MonoBehaviour
{

    public Respawn GM;
    public GameObject PlayerPrefab;
    public Transform[] SpawnPoints = new Transform[3];

    public float SpawnDelay = 2f;
    public int PontoAtualDaLista = 0;
    public Transform SpawnPointAtual;
    public Collider[] ListaDeCollider = new Collider[3];
    public Transform ObjetoPai;

    bool PassouNoCollider = false;
    GameObject PlayerAtual;
    GameObject idCena;
    SceneIdentifier sceneIdentifier;

    ComportamentoPorca comportamentoPorca;

    void Awake()
    {
        if (GM == null)
        {
            GM = GameObject.FindGameObjectWithTag("GM").GetComponent<Respawn>();
        }
        idCena = GameObject.Find("SceneID");
        sceneIdentifier = idCena.GetComponent<SceneIdentifier>();
        PlayerAtual = GameObject.FindGameObjectWithTag("Player");
        if (PlayerAtual != null)
        {
            comportamentoPorca = PlayerAtual.GetComponent<ComportamentoPorca>();
        }
    }

    void Update()
    {
        PlayerAtual = GameObject.FindGameObjectWithTag("Player");
        if (PassouNoCollider == true)
        {
            // SpawnPoints and ListaDeCollider share PontoAtualDaLista as their index, so entry n
            // of each belongs to the same checkpoint.
            SpawnPointAtual = SpawnPoints[PontoAtualDaLista];
            ListaDeCollider[PontoAtualDaLista].enabled = false;
            PontoAtualDaLista += 1;
            PassouNoCollider = false;

        }
        if (PlayerAtual == null)
        {
            PlayerAtual = (GameObject)GameObject.Instantiate(PlayerPrefab, SpawnPointAtual.position, SpawnPointAtual.rotation);
            comportamentoPorca = PlayerAtual.GetComponent<ComportamentoPorca>();
            comportamentoPorca.armado = sceneIdentifier.armado;
            comportamentoPorca.calcadoNaBota = sceneIdentifier.calcado;
        }

    }

	/// <summary>
	/// Coroutine form: waits SpawnDelay seconds, then spawns without copying the scene flags.
	/// </summary>
	public IEnumerator RespawnPlayer() {
		yield return new WaitForSeconds(SpawnDelay);

		GameObject.Instantiate(PlayerPrefab, SpawnPointAtual.position, SpawnPointAtual.rotation);
	}

void OnTriggerEnter(Collider col){
      if (col.tag == "Player")
      {
        PassouNoCollider = true;
      }


  }
}
