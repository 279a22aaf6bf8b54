/*
 * Menu navigation. Jogar loads build index 2, Creditos loads 1 and Voltar loads 0. Sair quits the
 * application, and the Start button also calls Jogar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour {

    void Update () {
        if(Input.GetButtonDown("Start"))
        {
            Jogar();
        }
	}

    public void Jogar()
    {
        SceneManager.LoadScene(2);
    }

    public void Creditos()
    {
        SceneManager.LoadScene(1);
    }

    public void Sair()
    {
        Application.Quit();
    }

    public void Voltar()
    {
        SceneManager.LoadScene(0);
    }

}
