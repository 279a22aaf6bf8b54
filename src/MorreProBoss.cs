/*
 * Reloads the active scene when the Porca object found at Start is missing or is later destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MorreProBoss : MonoBehaviour
{
    GameObject porca;
    void Start()
    {
        porca = GameObject.Find("Porca");
    }
    void Update()
    {
        if (porca == null)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
