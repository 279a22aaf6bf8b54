/*
 * Tests for the enemy behaviours: turrets, each kind of shot, the turret switch, the drone and its
 * life, the boss cycle and the homing missile. Each test builds a small scene with Program helpers
 * or the builders here, runs bare frames with Frames, and sends contacts itself with
 * Program.Touch. Results are read from transforms, component fields, Rigidbody velocities, audio
 * sources and counts of clones by name. Destroy removes an object only at the end of a frame, so a
 * removal is checked one frame after the contact that should cause it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class EnemyTests
{
    static GameObject Obj(string name, Vector3 at = default, Transform parent = null) => Program.Obj(name, "Untagged", at, parent);

    /// <summary>
    /// Gives the angle in degrees from the normalized dot product. The cosine is clamped to [-1, 1]
    /// because rounding can push it just past 1, and Math.Acos would then return NaN.
    /// </summary>
    static float Angle(Vector3 a, Vector3 b) => (float)(Math.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (a.magnitude * b.magnitude), -1f, 1f)) * 180 / Math.PI);

    [Fact]
    public void TurretSweepsThenHoldsAndFiresAtPorcaInItsZone()
    {
        Engine.Reset();
        Atirador turret = Program.Turret(Vector3.zero, 181f, 3f);
        turret.Som = new AudioClip("TiroTorreta");
        var yaws = new List<float>();
        // A yaw sample is taken before every frame, and the first one before any frame runs, so
        // 220 samples cover 219 frames of sweep.
        for (int i = 0; i < 220; i++, Frames(1)) yaws.Add(turret.transform.localEulerAngles.y);
        // Consecutive yaws are compared by their wrap-safe difference. With before 359 and y 2, (2
        // - 359 + 540) % 360 - 180 = 3, so crossing 0/360 still reads as a 3-degree step.
        Assert.All(yaws.Skip(1).Zip(yaws, (y, before) => Math.Abs((y - before + 540f) % 360f - 180f)), step => Assert.Equal(3f, step, 2));
        // From sample 92 on, no yaw lies strictly between 93 and 268 degrees. The sweep therefore
        // stays in the arc that runs from 268 through 360 to 93.
        Assert.DoesNotContain(yaws.Skip(92), y => y > 93f && y < 268f);
        GameObject porca = Thing("Player");
        Program.Touch(turret.Mira, porca);
        Frames(1);
        float held = turret.transform.localEulerAngles.y;
        Assert.Equal(1, Count("Projetil(Clone)"));
        Frames(9);
        Assert.Equal(2, Count("Projetil(Clone)"));
        // While Porca stays in the Mira zone, the turret holds its yaw through the nine frames.
        Assert.Equal(held, turret.transform.localEulerAngles.y);
        Vector3 velocity = Engine.Objects.First(g => g.name == "Projetil(Clone)").GetComponent<Rigidbody>().velocity;
        Assert.True(velocity == turret.transform.forward * 7f);
        Assert.True(Sound(turret, "TiroTorreta").isPlaying);
        Program.Touch(turret.Mira, porca, "Exit");
        Frames(1);
        Assert.False(Sound(turret, "TiroTorreta").isPlaying);
        Assert.NotEqual(held, turret.transform.localEulerAngles.y);
        Frames(300);
        Assert.Equal(0, Count("Projetil(Clone)"));
    }

    /// <summary>
    /// Each row gives a shot kind, the tag it touches, and whether that contact must remove the
    /// shot. The false rows are the tags that kind passes through.
    /// </summary>
    [Theory]
    [InlineData("Tiro", "Atirador", false)]
    [InlineData("Tiro", "TiroNaoPega", false)]
    [InlineData("Tiro", "TiroPlayer", false)]
    [InlineData("Tiro", "Player", true)]
    [InlineData("TiroBoss", "TiroNaoPega", false)]
    [InlineData("TiroBoss", "Chao", true)]
    [InlineData("TiroDrone", "ColisorDrone", false)]
    [InlineData("TiroDrone", "EscudoPig", true)]
    [InlineData("Bala", "EscudoPig", false)]
    [InlineData("Bala", "PontoDirecao", false)]
    [InlineData("Bala", "Atirador", true)]
    [InlineData("Missel", "TiroNaoPega", true)]
    public void ShotsAreRemovedByContactsButNotByTheirListedTags(string kind, string tag, bool removed)
    {
        Engine.Reset();
        Thing("EscudoPig");
        GameObject prefab = kind == "Tiro" ? Program.Shot<Tiro>(kind, "TiroInimigo") : kind == "TiroBoss" ? Program.Shot<TiroBoss>(kind, "TiroInimigo")
            : kind == "TiroDrone" ? Program.Shot<TiroDrone>(kind, "TiroInimigo") : kind == "Bala" ? Program.Shot<Bala>(kind, "TiroPlayer") : Program.Shot<Missel>(kind, "Missil");
        var shot = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Frames(1);
        Program.Touch(shot, Thing(tag));
        // The frame after the contact lets the deferred Destroy complete. After that, shot == null
        // holds exactly when the shot was destroyed, because a destroyed Object equals null.
        Frames(1);
        Assert.Equal(removed, shot == null);
    }

    [Fact]
    public void TurretSwitchDisarmsFourTurretsAndRemovesTheIcon()
    {
        Engine.Reset();
        GameObject[] turrets = Enumerable.Range(0, 4).Select(i => Program.Turret(new Vector3(i * 10f, 0f, 0f), 180f, 1f).gameObject).ToArray();
        GameObject icon = Obj("Icone");
        var panel = Obj("Painel").AddComponent<TurretManager>();
        panel.icone = icon;
        Engine.Serialize(panel, "turret", turrets);
        Program.Touch(panel.gameObject, Thing("TiroPlayer"));
        Frames(1);
        // Every turret must lose its Atirador and have its first child deactivated, and the
        // panel's icon must be destroyed.
        Assert.All(turrets, t => Assert.True(t.GetComponent<Atirador>() == null && !t.transform.GetChild(0).gameObject.activeSelf));
        Assert.True(icon == null);
    }

    /// <summary>
    /// Resets the engine and builds a drone yawed 90 degrees, with its PontoDirecao route and a gun
    /// carrying a GunDrone. The two muzzles sit 0.3 to each side and 0.5 ahead, and the projectile
    /// prefab is a TiroDrone.
    /// </summary>
    static Drone BuildDrone(params Vector3[] points)
    {
        Engine.Reset();
        GameObject body = Obj("Drone");
        body.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        var drone = body.AddComponent<Drone>();
        drone.percursoLivre = points.Select(p => Program.Obj("Ponto", "PontoDirecao", p, null, 0.2f, 0.2f).transform).ToList();
        drone.droneSpeed = 3f;
        drone.gunDrone = Obj("Arma", default, body.transform);
        drone.gunDrone.AddComponent<GunDrone>();
        drone.PontaArma = Obj("Ponta", new Vector3(0.3f, 0f, 0.5f), drone.gunDrone.transform);
        drone.PontaArma2 = Obj("Ponta2", new Vector3(-0.3f, 0f, 0.5f), drone.gunDrone.transform);
        drone.Projetil = Program.Shot<TiroDrone>("TiroDrone", "TiroInimigo");
        return drone;
    }

    [Fact]
    public void DroneFliesItsRouteAndFiresPairsAtTheShieldInItsZone()
    {
        Drone drone = BuildDrone(new Vector3(10f, 0f, 0f), new Vector3(0f, 5f, 0f));
        Frames(10);
        Assert.Equal(1f, drone.transform.position.x, 3);
        // Ten free frames carried the drone 1 unit along +x. After contact with a Player-tagged
        // object, the next ten frames add only 0.5.
        Program.Touch(drone.gameObject, Thing("Player"));
        Frames(10);
        Assert.Equal(1.5f, drone.transform.position.x, 3);
        // Touching the first waypoint turns the drone to yaw 270 at once, with no frame in
        // between. Two frames later it is climbing toward (0, 5, 0).
        Program.Touch(drone.gameObject, drone.percursoLivre[0].gameObject);
        Assert.Equal(270f, drone.transform.eulerAngles.y, 2);
        Frames(2);
        Assert.True(drone.transform.position.y > 0f);
        GameObject gun = drone.gunDrone, shield = Program.Obj("EscudoPig", "EscudoPig", new Vector3(1.5f, -3f, 0f), null, 0.5f, 0.5f);
        float before = Angle(gun.transform.forward, shield.transform.position - gun.transform.position);
        // Stay contacts go out one per frame until the first TiroDrone clone exists. Shots must
        // then appear two at once, each at speed 10, with the gun turned closer to the shield.
        while (Count("TiroDrone(Clone)") == 0)
        {
            Program.Touch(drone.gameObject, shield, "Stay");
            Frames(1);
        }
        Assert.Equal(2, Count("TiroDrone(Clone)"));
        Assert.All(Engine.Objects.Where(g => g.name == "TiroDrone(Clone)"), t => Assert.Equal(10f, t.GetComponent<Rigidbody>().velocity.magnitude, 3));
        Assert.True(Angle(gun.transform.forward, shield.transform.position - gun.transform.position) < before);
        Program.Touch(drone.gameObject, shield, "Exit");
        Assert.Null(gun.GetComponent<GunDrone>().target);
        // Within 120 frames, the gun's local forward returns to +z, so it faces along the body
        // again. This is checked to the nearest degree.
        Frames(120);
        Assert.Equal(0f, Angle(gun.transform.localRotation * Vector3.forward, Vector3.forward), 0);
        Frames(70);
        Assert.Equal(0, Count("TiroDrone(Clone)"));
    }

    [Fact]
    public void DroneWaypointsWrapAfterTheLast()
    {
        // After all three points are touched in turn, the drone must head back to the first point,
        // (10, 0, 0). Because that point is at its height, x grows while y stays exactly the same.
        Drone drone = BuildDrone(new Vector3(10f, 0f, 0f), new Vector3(10f, 10f, 0f), new Vector3(-10f, 0f, 0f));
        Frames(1);
        foreach (Transform point in drone.percursoLivre) Program.Touch(drone.gameObject, point.gameObject);
        Frames(2);
        Vector3 at = drone.transform.position;
        Frames(10);
        Assert.True(drone.transform.position.x > at.x && drone.transform.position.y == at.y);
    }

    [Fact]
    public void DroneHitsTintItRedForHalfASecondAndTheLastDestroysIt()
    {
        Engine.Reset();
        GameObject body = Obj("Drone");
        var life = body.AddComponent<VidaDrone>();
        Renderer[] parts = Enumerable.Range(0, 6).Select(i => Obj("Parte", default, body.transform).AddComponent<Renderer>()).ToArray();
        (life.corpo, life.turbina, life.arma1, life.arma2, life.porta1, life.porta2) = (parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);
        // prefabDrone is the body itself, so the body is what the last hit destroys.
        life.prefabDrone = body;
        life.vidaDrone = 2f;
        Program.Touch(body, Thing("TiroPlayer"));
        // One hit keeps all six parts red through 29 frames, and they turn white on the 30th. With
        // vidaDrone 2, the second hit destroys the body within a frame.
        Frames(29);
        Assert.All(parts, p => Assert.True(p.material.color == Color.red));
        Frames(1);
        Assert.All(parts, p => Assert.True(p.material.color == Color.white));
        Program.Touch(body, Thing("TiroPlayer"));
        Frames(1);
        Assert.True(body == null);
    }

    /// <summary>
    /// Builds the boss at x 25, yawed 271. This builder does not reset the engine, so callers reset
    /// first or add the boss to a running level.
    /// </summary>
    static Boss BuildBoss()
    {
        GameObject body = Obj("Boss", new Vector3(25f, 0f, 0f));
        body.transform.eulerAngles = new Vector3(0f, 271f, 0f);
        // Rigidbody and Animator are added before Boss, because AddComponent wakes the object at
        // once and they must already be there when Boss is woken.
        body.AddComponent<Rigidbody>();
        body.AddComponent<Animator>();
        var boss = body.AddComponent<Boss>();
        boss.Self = body;
        boss.Parede1 = Obj("Parede1", new Vector3(0f, 14.6f, 0f));
        boss.Teto1 = Obj("Teto1", new Vector3(13.5f, 20f, 0f));
        boss.Pcano = Obj("Pcano", new Vector3(-1.69f, 1.61f, 1.08f), body.transform);
        boss.Bcano = Obj("Bcano", new Vector3(-1.69f, 1.61f, -0.13f), body.transform);
        boss.PartLaser = Obj("PartLaser", default, body.transform);
        boss.Laser = Obj("Laser", default, body.transform);
        boss.PartLaser.SetActive(false);
        boss.Laser.SetActive(false);
        boss.Missil = Program.Shot<Missel>("Missil", "Missil");
        boss.Projetil = Program.Shot<TiroBoss>("Projetil", "TiroInimigo");
        Renderer[] parts = Enumerable.Range(0, 4).Select(i => Obj("Parte", default, body.transform).AddComponent<Renderer>()).ToArray();
        (boss.corpo, boss.braco, boss.perna1, boss.perna2) = (parts[0], parts[1], parts[2], parts[3]);
        (boss.Lasr_Som, boss.Turbina_Som) = (new AudioClip("Laser"), new AudioClip("Turbina"));
        return boss;
    }

    [Fact]
    public void BossGoesRoundItsWholeCycleTwice()
    {
        Engine.Reset();
        Thing("EscudoPig");
        Boss boss = BuildBoss();
        var phases = new List<string> { "ground" };
        var shots = new List<(string name, int phase)>();
        var seen = new HashSet<GameObject>();
        var beams = new List<int>();
        for (int frame = 0; frame < 7600; frame++)
        {
            Frames(1);
            // The phase is read from the boss flags in priority order. podeLaser gives laser;
            // otherwise ida false gives back; otherwise podeAtirar gives ground; anything else is
            // out.
            string phase = boss.podeLaser ? "laser" : !boss.ida ? "back" : boss.podeAtirar ? "ground" : "out";
            if (phase != phases.Last()) phases.Add(phase);
            // seen.Add is false for a clone that is already recorded. Each shot is therefore
            // logged once, with the index of the phase stretch in which it first appeared.
            foreach (GameObject shot in Engine.Objects.Where(g => g.name.EndsWith("(Clone)") && seen.Add(g)))
            {
                shots.Add((shot.name, phases.Count - 1));
                if (shot.name == "Projetil(Clone)")
                    Assert.True(shot.GetComponent<Rigidbody>().velocity.magnitude > 14.99f && boss.Pcano.transform.localPosition.y == -0.5f);
            }
            if (boss.Laser.activeSelf)
            {
                beams.Add(phases.Count - 1);
                Assert.True(Sound(boss, "Laser").isPlaying && boss.PartLaser.activeSelf);
            }
            if (phase != "out") Assert.False(Sound(boss, "Turbina").isPlaying);
        }
        Assert.Equal(new[] { "ground", "out", "laser", "back", "ground", "out", "laser", "back", "ground" }, phases.Take(9));
        Assert.Equal(new[] { 2, 6 }, beams.Distinct());
        // For each ground stretch p (0 and 4), the missiles fired in p or in the following out
        // stretch, p + 1, must number exactly 2.
        Assert.Equal(new[] { 2, 2 }, new[] { 0, 4 }.Select(p => shots.Count(s => s.phase - p < 2 && s.phase >= p && s.name == "Missil(Clone)")));
        Assert.True(shots.Count(s => s.phase == 1 && s.name == "Projetil(Clone)") > 3);
        Assert.True(shots.Count(s => s.phase == 3 && s.name == "Missil(Clone)") > 3);
    }

    [Fact]
    public void MissileHomesOnTheShieldAndExpires()
    {
        Engine.Reset();
        GameObject shield = Program.Obj("EscudoPig", "EscudoPig", new Vector3(0f, 10f, 0f));
        GameObject prefab = Program.Shot<Missel>("Missil", "Missil");
        // A missile at the origin, with the shield at (0, 10, 0), must be at exactly (0, 5, 0)
        // after 60 frames, halfway along the straight line.
        var missile = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Frames(60);
        Assert.True(missile.transform.position == new Vector3(0f, 5f, 0f));
        UnityEngine.Object.Destroy(shield);
        Frames(1);
        var stray = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Frames(240);
        // By then the first missile has expired. The stray, made with no shield to home on and
        // with identity rotation, has flown straight past z 19.9.
        Assert.True(missile == null && stray.transform.position.z > 19.9f);
    }

    [Fact]
    public void PlayerShotsTintAndWoundTheBossUntilItDiesAndTheMenuLoads()
    {
        Level();
        Boss boss = BuildBoss();
        boss.vida = 1;
        Frames(1);
        Program.Touch(boss.gameObject, Thing("TiroPlayer"));
        Assert.True(boss.corpo.material.color == Color.red && boss.vida == 0);
        Frames(30);
        Assert.True(boss.perna2.material.color == Color.white);
        // The shield hangs under a holder at the origin. After three contacts, the last two with
        // esquerda set, the holder must sit at x 2.
        GameObject holder = Obj("Holder"), shield = Program.Obj("EscudoPig", "EscudoPig", default, holder.transform, 0.1f, 0.1f);
        Program.Touch(boss.gameObject, shield);
        boss.esquerda = true;
        Program.Touch(boss.gameObject, shield);
        Program.Touch(boss.gameObject, shield);
        Assert.Equal(2f, holder.transform.position.x);
        Program.Touch(boss.gameObject, Thing("TiroPlayer"));
        Frames(1);
        Assert.True(boss == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
