/*
 * Tests for scene flow: the menu buttons, moving to the next scene or back to the menu, reloading
 * the boss fight after Porca dies, checkpoints with respawn, and the Teste mover. Outcomes are
 * read from SceneManager's active build index, the objects present and component fields.
 */
using System.Linq;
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

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 3)]
    public void ExitLoadsTheNextSceneOrTheMenuAfterTheLast(bool moreScenes, int next)
    {
        Level();
        // The two added scenes take indices 3 and 4, with a SceneLoader in Cena3.
        if (moreScenes)
        {
            Engine.AddScene(() => Program.Obj("Cena3").AddComponent<SceneLoader>());
            Engine.AddScene(() => Program.Obj("Cena4"));
        }
        // From x 16, Porca leaves the level. Two steps later the next scene is active, or the menu
        // (index 0) when none follows.
        GameObject.Find("Porca").transform.position = new Vector3(16f, 0.5f, 0f);
        Steps(2);
        Assert.Equal(next, SceneManager.GetActiveScene().buildIndex);
        // The scene holds for 120 more steps. Two steps after that, Cena3's SceneLoader moves on
        // to index 4, while the menu stays at 0.
        Steps(120);
        Assert.Equal(next, SceneManager.GetActiveScene().buildIndex);
        Steps(2);
        Assert.Equal(moreScenes ? 4 : 0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BossFightReloadsTheSceneOncePorcaIsGone()
    {
        ComportamentoPorca porca = Level();
        var watcher = Program.Obj("Luta").AddComponent<MorreProBoss>();
        Steps(2);
        Assert.False(watcher == null);
        Input.Press("Back");
        // Two steps after Back removes Porca, scene 2 is reloaded: the old Porca and the watcher
        // are gone, and a new Porca exists.
        Steps(2);
        Assert.True(porca == null && watcher == null);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Porca"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheckpointsMoveTheSpawnAndANewPorcaKeepsTheGear(bool gmSetInInspector)
    {
        ComportamentoPorca porca = Porca("Fase");
        GameObject gm = Program.Obj("GM", "GM");
        gm.SetActive(false);
        var respawn = gm.AddComponent<Respawn>();
        // GM is set, to the component itself or to null, before SetActive(true) wakes the object
        // again.
        respawn.GM = gmSetInInspector ? respawn : null;
        gm.SetActive(true);
        respawn.PlayerPrefab = Program.Porca(default, true).gameObject;
        respawn.SpawnPoints = new[] { 5f, 10f, 15f }.Select(x => Program.Obj("Ponto", "Untagged", new Vector3(x, 0.5f, 0f)).transform).ToArray();
        respawn.ListaDeCollider = respawn.SpawnPoints.Select(p => p.gameObject.AddComponent<Collider>()).ToArray();
        respawn.SpawnPointAtual = Program.Obj("Inicio").transform;
        Steps(1);
        Program.Touch(porca.gameObject, Thing("ARMA"));
        // Two OnTriggerEnter messages, with a step after each, move the spawn point to the second
        // point. Only the third collider is left enabled.
        for (int i = 0; i < 2; i++, Steps(1)) gm.SendMessage("OnTriggerEnter", porca.GetComponent<Collider>());
        Assert.Equal(respawn.SpawnPoints[1], respawn.SpawnPointAtual);
        Assert.Equal(new[] { false, false, true }, respawn.ListaDeCollider.Select(c => c.enabled));
        porca.vida = 0f;
        // At vida 0, two steps replace Porca with a Porca(Clone) at the spawn point (10, 0.5, 0).
        // One step later it carries the gun picked up before.
        Steps(2);
        GameObject next = GameObject.FindGameObjectWithTag("Player");
        Assert.True(porca == null && next.name == "Porca(Clone)" && next.transform.position == new Vector3(10f, 0.5f, 0f));
        Steps(1);
        Assert.True(next.GetComponent<ComportamentoPorca>().armado && next.GetComponent<ComportamentoPorca>().Arma.activeSelf);
        respawn.SpawnDelay = 1f;
        respawn.StartCoroutine(respawn.RespawnPlayer());
        // With SpawnDelay 1, a RespawnPlayer coroutine started directly adds the second Player on
        // step 60 and not before.
        Steps(59);
        Assert.Single(Engine.Objects, g => g.tag == "Player");
        Steps(1);
        Assert.Equal(2, Engine.Objects.Count(g => g.tag == "Player"));
    }

    [Fact]
    public void TestMoverWalksOnTheGroundJumpsAndFalls()
    {
        Engine.Reset();
        var mover = Program.Obj("Teste").AddComponent<Teste>();
        var body = mover.gameObject.AddComponent<CharacterController>();
        body.isGrounded = true;
        Input.SetAxis("Horizontal", 1f);
        Frames(60);
        Assert.Equal(6f, mover.transform.position.x, 3);
        float ground = mover.transform.position.y;
        Input.Press("Jump");
        Frames(1);
        body.isGrounded = false;
        Frames(22);
        float top = mover.transform.position.y;
        // Sixty frames at full axis move 6 units. The jump ends 22 airborne frames about 1.533
        // above the ground, then falls over a unit while still moving on.
        Assert.Equal(1.533f, top - ground, 2);
        Frames(30);
        Assert.True(mover.transform.position.y < top - 1f && mover.transform.position.x > 8f);
    }
}
