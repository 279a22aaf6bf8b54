/*
 * Scene-level tests that build small worlds from fresh game objects, drive them by frames or
 * physics steps through the Play helpers, and check positions, rotations, sounds, animator flags
 * and object lifetimes. Most tests call Engine.Reset first, so scene state from an earlier test
 * does not leak in, then create objects with Add or Program.Obj before advancing time. Contacts
 * are simulated with Program.Touch, which takes an optional "Exit" phase, and input goes through
 * Input.Press and Input.SetAxis. Destroyed objects are detected by comparing the component or
 * GameObject with null.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Effects;
using Xunit;
using static Play;

public class WorldTests
{
    /// <summary>
    /// Creates an untagged object at the given position and returns the new component T, so each
    /// test can set its public fields directly.
    /// </summary>
    static T Add<T>(string name, Vector3 at = default) where T : Component, new() => Program.Obj(name, "Untagged", at).AddComponent<T>();

    [Fact]
    public void CrusherStrokesBetweenItsBoundsSoundsAtTheBottomAndKillsOnlyGoingDown()
    {
        Engine.Reset();
        // Starts one unit up and falling; eight frames at speedDown 0.1 bring it to 1 - 0.8 = 0.2.
        var crusher = Add<Esmagador>("Esmagador", new Vector3(0f, 1f, 0f));
        (crusher.speedDown, crusher.speedUp, crusher.desce, crusher.Som) = (0.1f, 0.05f, true, new AudioClip("Esmagar"));
        Frames(8);
        Assert.Equal(0.2f, crusher.transform.localPosition.y, 3);
        // The sound has not started yet, so reaching the bottom happens on the ninth frame, which
        // also flips desce to false.
        Assert.False(Sound(crusher, "Esmagar").isPlaying);
        Frames(1);
        Assert.True(Sound(crusher, "Esmagar").isPlaying && !crusher.desce);
        // This player touches the crusher while it is rising and must survive.
        GameObject spared = Thing("Player");
        Program.Touch(crusher.gameObject, spared);
        Frames(38);
        // After 38 frames of rising at 0.05 per frame it sits at 2.15; the following frame turns
        // it back down.
        Assert.Equal(2.15f, crusher.transform.localPosition.y, 3);
        Frames(1);
        GameObject crushed = Thing("Player");
        // This contact happens while desce is true again, so this player is the one destroyed.
        Program.Touch(crusher.gameObject, crushed);
        Frames(1);
        Assert.True(crusher.desce && spared != null && crushed == null);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ShockLaserCyclesOnAndOffWhateverItStartsAs(bool visible)
    {
        Engine.Reset();
        var laser = Add<Laser_Choque>("Laser");
        laser.Som = new AudioClip("Choque");
        var particles = laser.gameObject.AddComponent<ParticleSystem>();
        var zone = laser.gameObject.AddComponent<Collider>();
        foreach (var (field, value) in new (string, object)[] { ("laserVisivel", visible), ("frequenciaLaser", 0.5f), ("laser", particles), ("laserCollider", zone) })
            Engine.Serialize(laser, field, value);
        for (int half = 0; half < 5; half++)
        {
            // Sampling 15 frames into each 30-frame half keeps every check away from the moment
            // the state toggles.
            Frames(15);
            // Even halves are on and odd halves are off for both starting values of laserVisivel,
            // so the first observed state does not depend on the serialized flag.
            bool on = half % 2 == 0;
            Assert.Equal((on, on, on), (particles.isPlaying, Sound(laser, "Choque").isPlaying, zone.enabled));
            Frames(15);
        }
        Assert.True(Sound(laser, "Choque").loop);
    }

    [Fact]
    public void SpinnersTurnAboutYEachFrame()
    {
        Engine.Reset();
        var spinner = Add<Giratorio>("Giratorio");
        spinner.passo = 5f;
        var deadly = Add<Giratorio_MORTAL>("Mortal");
        var light = Add<ROTACAO_LUZ>("Luz");
        light.passo = 2f;
        var pig = Add<SpinPig>("Pig");
        Frames(3);
        // Three frames at passo 5 give 15 and at passo 2 give 6; the deadly spinner ends at 330,
        // which is -30 wrapped into the 0 to 360 range that eulerAngles reports. Rounding to three
        // places absorbs float drift.
        Assert.Equal(new[] { 15f, 330f, 6f, 3f }, new Component[] { spinner, deadly, light, pig }.Select(c => (float)System.Math.Round(c.transform.eulerAngles.y, 3)));
    }

    [Fact]
    public void RotatingPlatformCarriesPorcaUntilSheLeavesTheGround()
    {
        Engine.Reset();
        Program.SceneID("Scene1");
        GameObject platform = Program.Obj("Plataforma", "PlataformaMovel", new Vector3(0f, -0.5f, 0f), null, 100f, 0.5f);
        platform.AddComponent<PlatGira>().passo = 1f;
        ComportamentoPorca porca = Program.Porca(new Vector3(2f, 0.5f, 0f));
        Steps(30);
        // Thirty steps at passo 1 leave the platform at -30 degrees, again reported as 330.
        Assert.Equal(330f, platform.transform.eulerAngles.y, 2);
        Assert.Equal(platform.transform, porca.transform.parent);
        // While parented she is carried with the platform, so her x no longer matches the start
        // value of 2.
        Assert.NotEqual(2f, porca.transform.position.x, 2);
        Input.Press(KeyCode.Z);
        Steps(2);
        // Two steps after Z she is off the ground, which clears the parent and the platform's
        // sendoPisada flag.
        Assert.Null(porca.transform.parent);
        Assert.False(platform.GetComponent<PlatGira>().sendoPisada);
    }

    [Fact]
    public void MovingPlatformTravelsAlongItsForwardAndTurnsBackAtEachEnd()
    {
        Engine.Reset();
        var lift = Add<PlatUpAndDown>("Elevador");
        // A pitch of -90 turns the local forward axis to world up, so travel is vertical.
        lift.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
        lift.MovSpeed = 2f;
        Frames(30);
        // Thirty frames at MovSpeed 2 cover one unit.
        Assert.True(lift.transform.position == new Vector3(0f, 1f, 0f));
        GameObject end = Thing("PlatEnd");
        Program.Touch(lift.gameObject, end);
        Program.Touch(lift.gameObject, end, "Exit");
        Frames(15);
        // Fifteen frames going back bring it down half a unit to 0.5; touching the end again
        // reverses it, and 30 more frames add one unit, 0.5 + 1 = 1.5.
        Program.Touch(lift.gameObject, end);
        Frames(30);
        Assert.True(lift.transform.position == new Vector3(0f, 1.5f, 0f));
    }

    [Fact]
    public void AutomaticDoorOpensForPorcaAndClosesBehindHer()
    {
        Engine.Reset();
        GameObject block = Program.Obj("BlockDoor");
        var door = Add<Porta_Automatica>("Porta");
        (door.onTriggerEnterParametro, door.onTriggerExitParametro, door.Som) = ("Abrir", "Fechar", new AudioClip("Porta"));
        door.animatorPorta = door.gameObject.AddComponent<Animator>();
        // Lets the door run one frame before any contact.
        Frames(1);
        GameObject porca = Thing("Player");
        Program.Touch(door.gameObject, porca);
        // While open, the door hides the BlockDoor object.
        Assert.True(door.animatorPorta.GetBool("Abrir") && Sound(door, "Porta").isPlaying && !block.activeSelf);
        Assert.False(door.animatorPorta.GetBool("Fechar"));
        Program.Touch(door.gameObject, porca, "Exit");
        Assert.True(door.animatorPorta.GetBool("Fechar") && block.activeSelf);
    }

    [Fact]
    public void BreakableTakesFiveShotsAndLeavesDebrisAtItsPose()
    {
        Engine.Reset();
        var box = Add<DestroyController>("Caixa", new Vector3(3f, 1f, 0f));
        box.transform.eulerAngles = new Vector3(0f, 45f, 0f);
        box.destrocos = Engine.MakePrefab(new GameObject("Destrocos"));
        // Four shots of either shot tag land, while the Chao contact does not count toward the
        // five.
        foreach (string tag in new[] { "TiroPlayer", "TiroInimigo", "Chao", "TiroPlayer", "TiroPlayer" }) Program.Touch(box.gameObject, Thing(tag));
        Frames(1);
        Assert.False(box == null);
        // The fifth shot destroys the box on the next frame.
        Program.Touch(box.gameObject, Thing("TiroInimigo"));
        Frames(1);
        GameObject debris = GameObject.Find("Destrocos(Clone)");
        // The debris copies both the position and the 45 degree yaw of the box.
        Assert.True(box == null && debris.transform.position == new Vector3(3f, 1f, 0f));
        Assert.Equal(45f, debris.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void EffectsExpireScaleParticlesAndEaseTheLight()
    {
        Engine.Reset();
        var boom = Add<SelfDestroy>("Explosao");
        (boom.tempo, boom.Som) = (2f, new AudioClip("Boom"));
        var effect = Add<ParticleSystemMultiplier>("Efeito");
        effect.multiplier = 2f;
        ParticleSystem spark = Program.Obj("Faisca", "Untagged", default, effect.transform).AddComponent<ParticleSystem>();
        effect.brilho = Program.Obj("Brilho");
        effect.brilho.AddComponent<ParticleSystem>().duration = 6f;
        var sun = Add<Variacao_Da_Luz_Solar>("Sol");
        (sun.Luz, sun.ValMin, sun.ValMax, sun.TaxaAtualizacao) = (sun.gameObject.AddComponent<Light>(), 2f, 3f, 0.5f);
        Frames(19);
        Assert.True(Sound(boom, "Boom").isPlaying);
        // The multiplier of 2 is applied to the child system's start size, speed and lifetime.
        Assert.Equal((2f, 10f, 7.5f, true), (spark.startSize, spark.startSpeed, spark.startLifetime, spark.isPlaying));
        Assert.Equal(4f, effect.brilho.GetComponent<ParticleSystem>().time);
        Frames(1);
        Assert.True(boom == null);
        // Before the first update interval the target is still zero.
        Assert.Equal(0f, sun.ValorAlvo);
        Frames(11);
        float target = sun.ValorAlvo, light = sun.Luz.intensity;
        // Once set, the target is drawn from the range between ValMin and ValMax.
        Assert.InRange(target, 2f, 3f);
        Frames(30);
        Assert.NotEqual(target, sun.ValorAlvo);
        // The intensity moves toward the target gradually, so it has risen since the earlier
        // reading.
        Assert.True(sun.Luz.intensity > light);
    }

    [Fact]
    public void CameraAndLightFollowPorcaAndFindANewOneByTag()
    {
        ComportamentoPorca porca = Level();
        var cam = GameObject.Find("Main Camera").GetComponent<CameraAction>();
        var light = Add<LuzAction>("Luz", new Vector3(1f, 5f, -3f));
        light.Player = porca.transform;
        Input.SetAxis("Horizontal", 1f);
        Steps(150);
        Vector3 at = porca.transform.position;
        // The camera holds an offset of (2, 2) from Porca and a fixed z of -10.
        Assert.True(cam.transform.position == new Vector3(at.x + 2f, at.y + 2f, -10f));
        Assert.True(light.transform.position == at + new Vector3(1f, 4.5f, -3f));
        cam.actualPosition.position = new Vector3(30f, 0f, 0f);
        Steps(1);
        // An x of 30 is pulled back to 20 within a single step.
        Assert.Equal(20f, cam.actualPosition.position.x);
        Input.Press("Back");
        Steps(1);
        // A new object with the Player tag is picked up by both followers.
        GameObject next = Program.Obj("Outra", "Player", new Vector3(-4f, 1f, 0f));
        Steps(30);
        // The light keeps its offset (1, 4.5, -3) from the followed player, so (-4, 1, 0) gives
        // (-3, 5.5, -3).
        Assert.True(cam.Player == next.transform && light.transform.position == new Vector3(-3f, 5.5f, -3f));
    }
}
