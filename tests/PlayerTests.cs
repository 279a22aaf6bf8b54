/*
 * Tests for Porca, driven by whole Program.Step steps, with Input presses and axes taking the
 * place of keys. Most tests start from Play.Porca on a ground, in a scene whose SceneID tag sets
 * the starting gear. Hits and pickups are sent with Program.Touch, and results are read from the
 * transform, fields such as vida and armado, the shield material and audio sources.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void WalkMovesAlongXFacingTheWayAndLoopsTheStepSound()
    {
        ComportamentoPorca porca = Level();
        Input.SetAxis("Horizontal", 1f);
        Steps(30);
        Assert.Equal(2.5f, porca.transform.position.x, 2);
        Assert.Equal(90f, porca.transform.eulerAngles.y, 2);
        Assert.True(Sound(porca, "Andando").isPlaying && Sound(porca, "Andando").loop);
        // Half the axis in the other direction for the same 30 steps covers half the distance
        // back, 2.5 - 1.25, and turns Porca to yaw 270.
        Input.SetAxis("Horizontal", -0.5f);
        Steps(30);
        Assert.Equal(1.25f, porca.transform.position.x, 2);
        Assert.Equal(270f, porca.transform.eulerAngles.y, 2);
        Assert.Equal(0f, porca.transform.position.z);
    }

    /// <summary>
    /// Presses Z for one step, then runs framesBefore steps, sampling y before each and returning
    /// the highest. With the default 0, it returns 0 after the press step.
    /// </summary>
    static float Jump(ComportamentoPorca porca, int framesBefore = 0)
    {
        Input.Press(KeyCode.Z);
        Steps(1);
        Input.Release(KeyCode.Z);
        float peak = 0f;
        for (int i = 0; i < framesBefore; i++, Steps(1)) peak = System.Math.Max(peak, porca.transform.position.y);
        return peak;
    }

    [Fact]
    public void JumpRisesThenFallsAndLandingPlaysTheJumpSound()
    {
        ComportamentoPorca porca = Porca("Scene1");
        Groundchek feet = porca.groundcheck.GetComponent<Groundchek>();
        float peak = Jump(porca, 20);
        Assert.False(feet.aterrado);
        // The second press comes while Porca is still airborne. The peak over both stretches must
        // be 2.0 to 2.2, and Porca ends standing at exactly 0.5.
        peak = System.Math.Max(peak, Jump(porca, 40));
        Assert.InRange(peak, 2.0f, 2.2f);
        Assert.True(feet.aterrado);
        Assert.Equal(0.5f, porca.transform.position.y);
        while (Sound(porca, "Pulando").isPlaying) Steps(1);
        // Dropped from y 3 with no jump, Porca leaves the ground after one step, and the step
        // after landing starts Pulando.
        porca.transform.position = new Vector3(0f, 3f, 0f);
        Steps(1);
        Assert.False(feet.aterrado);
        while (!feet.aterrado) Steps(1);
        Steps(1);
        Assert.True(Sound(porca, "Pulando").isPlaying);
    }

    [Fact]
    public void BootsGiveOneAirJumpWithJetsThatSwitchOffAfterSevenFrames()
    {
        ComportamentoPorca porca = Porca("Scene3");
        Jump(porca, 10);
        float before = porca.transform.position.y;
        // The press ten frames into the jump is the air jump. Porca rises over 0.4 across the
        // press step plus five with the jets shown, and the jets are off on the seventh step.
        Jump(porca, 5);
        Assert.True(porca.jatos.activeSelf);
        Assert.True(porca.transform.position.y > before + 0.4f);
        Steps(1);
        Assert.False(porca.jatos.activeSelf);
        Steps(30);
        float falling = porca.transform.position.y;
        // A third press while falling neither lifts Porca nor shows the jets.
        Jump(porca);
        Assert.True(porca.transform.position.y < falling && falling > 1f);
        Assert.False(porca.jatos.activeSelf);
    }

    [Fact]
    public void ShootingFiresFromTheEmitterOnlyWhenArmedAndNotAimingUp()
    {
        ComportamentoPorca porca = Porca("Scene1");
        Input.Press(KeyCode.X);
        Steps(10);
        Assert.Equal(0, Count("Bala(Clone)"));
        porca.armado = true;
        Input.Press(KeyCode.UpArrow);
        Steps(10);
        Assert.Equal(0, Count("Bala(Clone)"));
        Input.Release(KeyCode.UpArrow);
        // A tiny positive axis for one step turns Porca toward +x while barely moving it.
        Input.SetAxis("Horizontal", 0.0001f);
        Steps(1);
        Input.SetAxis("Horizontal", 0f);
        float x = porca.transform.position.x;
        Steps(60);
        // Sixty steps with X held fire 9 bullets. Each pushes Porca back 0.03, so x ends 0.27
        // lower.
        Assert.Equal(9, Count("Bala(Clone)"));
        Assert.Equal(x - 9 * 0.03f, porca.transform.position.x, 3);
        GameObject bala = Engine.Objects.First(g => g.name == "Bala(Clone)");
        Assert.Equal(12f, bala.GetComponent<Rigidbody>().velocity.x, 3);
        Input.Release(KeyCode.X);
        Steps(60);
        Assert.Equal(0, Count("Bala(Clone)"));
    }

    [Theory]
    [InlineData("TiroInimigo", 99f)]
    [InlineData("TiroSentrygun", 96f)]
    [InlineData("Missil", 98f)]
    public void EachHitTakesVidaByTagAndFlashesTheShield(string tag, float left)
    {
        ComportamentoPorca porca = Porca("Scene1");
        Material shield = porca.transform.FindChild("EscudoPig").GetComponent<Renderer>().material;
        Program.Touch(porca.gameObject, Thing(tag));
        Steps(1);
        Assert.Equal(left, porca.vida);
        // One step after the hit, _Test reads 1 - Dt / 1.3, and it reaches 0 within 78 more steps.
        Assert.Equal(1f - Program.Dt / 1.3f, shield.GetFloat("_Test"), 4);
        Steps(78);
        Assert.Equal(0f, shield.GetFloat("_Test"));
    }

    [Fact]
    public void BossLaserDrainsUntilLeftAndLaserOrBackKills()
    {
        ComportamentoPorca porca = Porca("Scene1");
        GameObject beam = Thing("LaserBoss");
        Program.Touch(porca.gameObject, beam);
        Steps(30);
        Program.Touch(porca.gameObject, beam, "Exit");
        Steps(30);
        Assert.Equal(97f, porca.vida);
        Program.Touch(porca.gameObject, Thing("Laser"));
        Steps(1);
        Assert.Null(GameObject.Find("Porca"));
        porca = Porca("Scene1");
        Input.Press("Back");
        Steps(1);
        Assert.Null(GameObject.Find("Porca"));
    }

    /// <summary>
    /// 100 and 84 give different colours, and so do 7 and 6, so band edges lie between them.
    /// </summary>
    [Theory]
    [InlineData(100f, 40, 112, 179)]
    [InlineData(84f, 77, 150, 179)]
    [InlineData(50f, 228, 194, 52)]
    [InlineData(7f, 199, 79, 54)]
    [InlineData(6f, 194, 51, 52)]
    public void ShieldColourFollowsTheVidaBand(float vida, byte r, byte g, byte b)
    {
        ComportamentoPorca porca = Porca("Scene1");
        porca.vida = vida;
        Steps(1);
        Assert.True(porca.transform.FindChild("EscudoPig").GetComponent<Renderer>().material.color == new Color32(r, g, b, 1));
    }

    [Theory]
    [InlineData("Scene1", false, false)]
    [InlineData("Scene2", true, false)]
    [InlineData("Scene3", true, true)]
    [InlineData("Scene4", true, true)]
    [InlineData("Untagged", false, false)]
    public void SceneTagSetsTheStartingGear(string sceneTag, bool gun, bool boots)
    {
        ComportamentoPorca porca = Porca(sceneTag);
        SceneIdentifier kept = GameObject.Find("SceneID").GetComponent<SceneIdentifier>();
        Assert.Equal((gun, boots), (porca.armado, porca.calcadoNaBota));
        Assert.Equal((gun, boots), (porca.Arma.activeSelf, porca.Botas.activeSelf));
        Assert.Equal((gun, boots), (kept.armado, kept.calcado));
    }

    [Fact]
    public void PickupsHideThemselvesShowTheGearAndRecordIt()
    {
        ComportamentoPorca porca = Porca("Untagged");
        GameObject gun = Thing("ARMA"), boots = Thing("BOTAS");
        Program.Touch(porca.gameObject, gun);
        Program.Touch(porca.gameObject, boots);
        SceneIdentifier kept = GameObject.Find("SceneID").GetComponent<SceneIdentifier>();
        Assert.False(gun.activeSelf || boots.activeSelf);
        Assert.True(porca.Arma.activeSelf && porca.Botas.activeSelf && kept.armado && kept.calcado);
        Assert.Equal(1.3f, porca.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void ConveyorPushesTowardPlusXAndScrollsItsTexture()
    {
        ComportamentoPorca porca = Porca("Scene1", "Esteira");
        GameObject belt = GameObject.Find("Chao");
        belt.AddComponent<Renderer>();
        belt.AddComponent<Esteira>();
        // Porca faces -x, yet on the Esteira ground it is carried 0.07 per step toward +x, which
        // makes 0.7 over ten steps.
        Input.SetAxis("Horizontal", -0.0001f);
        Steps(1);
        Input.SetAxis("Horizontal", 0f);
        float x = porca.transform.position.x;
        Steps(10);
        Assert.True(porca.groundcheck.GetComponent<Groundchek>().esteirado);
        Assert.Equal(x + 0.7f, porca.transform.position.x, 3);
        Assert.Equal(-0.2f * Time.time, belt.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
        Program.Touch(porca.groundcheck, belt, "Exit");
        Assert.False(porca.groundcheck.GetComponent<Groundchek>().esteirado);
    }
}
