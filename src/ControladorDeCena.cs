/*
 * Level exit trigger. When a Player enters, the next build index loads, wrapping to scene 0 after
 * the last; with five scenes, index 4 goes to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControladorDeCena : MonoBehaviour {
        
	void Start () {
		
	}
	
	void Update () {
        
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
            if (SceneManager.sceneCountInBuildSettings > nextSceneIndex)
            {
                SceneManager.LoadScene(nextSceneIndex);
            }
            else {
                SceneManager.LoadScene(0);
            }

        }
    }
}
