using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class SceneTests
{
    [Fact]
    public void MenuButtonsLoadTheirScenesQuitAndPlayTheHoverSound()
    {
        Program.Start();
        var buttons = GameObject.Find("Menu").GetComponent<ButtonManager>();
        var jogar = GameObject.Find("Jogar").GetComponent<ButtonPlay>();
        Assert.False(jogar.source.isPlaying);
        jogar.OnHover();
        GameObject.Find("BotaoCreditos").GetComponent<Audio>().OnHover();
        Assert.True(jogar.source.isPlaying && GameObject.Find("BotaoCreditos").GetComponent<Audio>().source.isPlaying);
        buttons.Creditos();
        Steps(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        GameObject.Find("Creditos").GetComponent<ButtonManager>().Voltar();
        Steps(1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Input.Press("Start");
        Steps(2);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Porca"));
        GameObject.Find("SceneID").AddComponent<ButtonManager>().Sair();
        Assert.True(Application.quitRequested);
    }
}
