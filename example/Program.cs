/*
 * The start: plays the engine's part for the game's scripts on the UnityEngine stand-in. It
 * registers the build's scenes (0 menu, 1 credits, 2 a first level built in code as its scene
 * would hold it), loads the menu, presses Start and plays the level by scripted input, sending the
 * trigger contacts that the positions imply. The tests reuse its builders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float Dt = 1f / 60;
    static readonly Shader ShieldShader = new Shader();
    static readonly Dictionary<GameObject, Vector2> sizes = new Dictionary<GameObject, Vector2>();
    static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
    static string shown = "";

    public static void Main()
    {
        Start();
        Play(1);
        Play(10, "Start");
        Input.SetAxis("Horizontal", 1f);
        Play(40);
        Input.SetAxis("Horizontal", 0f);
        Play(30, KeyCode.Z);
        Play(15, KeyCode.X);
        Input.SetAxis("Horizontal", 1f);
        Play(150);
        Console.WriteLine($"next scene: {SceneManager.GetActiveScene().buildIndex}");
    }

    /// <summary>Clears the world, registers the build's scenes and loads the menu.</summary>
    public static void Start()
    {
        Engine.Reset();
        sizes.Clear();
        touching.Clear();
        Engine.AddScene(Menu);
        Engine.AddScene(() => Obj("Creditos").AddComponent<ButtonManager>());
        Engine.AddScene(Level);
        SceneManager.LoadScene(0);
        Step();
    }

    /// <summary>Runs frames with a key or button held, printing what changed.</summary>
    static void Play(int frames, object held = null)
    {
        if (held != null) Input.Press(held);
        for (int i = 0; i < frames; i++)
        {
            Step();
            GameObject porca = GameObject.Find("Porca");
            var p = porca?.GetComponent<ComportamentoPorca>();
            string state = $"scene {SceneManager.GetActiveScene().buildIndex}" + (p == null ? "" :
                $", vida {p.vida}, gear {(p.armado ? "gun" : "none")}{(p.calcadoNaBota ? " and boots" : "")}" +
                $", shots in flight {Engine.Objects.Count(g => g.name == "Bala(Clone)")}");
            if (state != shown || (p != null && Time.time % 0.5f < Dt))
                Console.WriteLine($"t={Time.time:0.00}s {state}" + (p == null ? "" : $", position {porca.transform.position}"));
            shown = state;
        }
        if (held != null) Input.Release(held);
    }

    /// <summary>Runs one frame, then sends the trigger contacts that the positions imply and keeps Porca on the ground.</summary>
    public static void Step()
    {
        Engine.Frame(Dt);
        List<GameObject> bodies = Engine.Objects.Where(g => g.GetComponent<Collider>() is Collider c && c.enabled).ToList();
        touching.RemoveWhere(pair => !bodies.Contains(pair.Item1) || !bodies.Contains(pair.Item2));
        for (int i = 0; i < bodies.Count; i++)
            for (int j = i + 1; j < bodies.Count; j++)
            {
                GameObject a = bodies[i], b = bodies[j];
                if (Body(a.transform) == Body(b.transform)) continue;
                bool now = Overlap(a, b), was = touching.Contains((a, b));
                if (now && !was) touching.Add((a, b));
                if (!now && was) touching.Remove((a, b));
                if (now || was) Touch(a, b, now && was ? "Stay" : now ? "Enter" : "Exit");
            }
        GameObject porca = GameObject.Find("Porca");
        if (porca != null && porca.transform.position.y < 0.5f)
            porca.transform.position = new Vector3(porca.transform.position.x, 0.5f, porca.transform.position.z);
    }

    /// <summary>Sends OnTrigger{phase} to both objects, each with the other's collider.</summary>
    public static void Touch(GameObject a, GameObject b, string phase = "Enter")
    {
        a.SendMessage("OnTrigger" + phase, b.GetComponent<Collider>());
        b.SendMessage("OnTrigger" + phase, a.GetComponent<Collider>());
    }

    /// <summary>The moving body a collider belongs to: its nearest holder of a CharacterController or Rigidbody, else its root.</summary>
    static Transform Body(Transform t) =>
        t.parent == null || t.GetComponent<CharacterController>() != null || t.GetComponent<Rigidbody>() != null ? t : Body(t.parent);

    static bool Overlap(GameObject a, GameObject b)
    {
        Vector2 sa = sizes.TryGetValue(a, out Vector2 s) ? s : new Vector2(0.25f, 0.25f);
        Vector2 sb = sizes.TryGetValue(b, out s) ? s : new Vector2(0.25f, 0.25f);
        Vector3 gap = a.transform.position - b.transform.position;
        return Math.Abs(gap.x) < sa.x + sb.x && Math.Abs(gap.y) < sa.y + sb.y && Math.Abs(gap.z) < sa.x + sb.x;
    }

    /// <summary>A scene object at a local position; with a size it gets a Collider of that half-width (in X and Z) and half-height.</summary>
    public static GameObject Obj(string name, string tag = "Untagged", Vector3 at = default, Transform parent = null, float sizeX = 0f, float sizeY = 0f)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = at;
        if (sizeX > 0f)
        {
            g.AddComponent<Collider>();
            sizes[g] = new Vector2(sizeX, sizeY);
        }
        return g;
    }

    /// <summary>A prefab made of a tagged, solid object with the given behaviour and a Rigidbody.</summary>
    public static GameObject Shot<T>(string name, string tag) where T : Component, new()
    {
        GameObject shot = Engine.MakePrefab(new GameObject(name) { tag = tag });
        shot.AddComponent<Collider>();
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<T>();
        return shot;
    }

    public static GameObject SceneID(string tag) => Obj("SceneID", tag).AddComponent<SceneIdentifier>().gameObject;

    /// <summary>The player as its scene holds it, standing at the given position; prefab keeps it out of the scene.</summary>
    public static ComportamentoPorca Porca(Vector3 at, bool prefab = false)
    {
        GameObject porca = Obj("Porca", "Player", at, null, 0.3f, 0.5f);
        if (prefab) Engine.MakePrefab(porca);
        porca.AddComponent<CharacterController>();
        porca.AddComponent<Animator>();
        Obj("Groundcheck", "Untagged", new Vector3(0f, -0.5f, 0f), porca.transform, 0.3f, 0.05f).AddComponent<Groundchek>();
        GameObject shield = Obj("EscudoPig", "EscudoPig", default, porca.transform, 0.5f, 0.6f);
        shield.AddComponent<Renderer>().material.shader = ShieldShader;
        GameObject emitter = Obj("EmissorBala", "Untagged", new Vector3(0f, 0f, 0.5f), porca.transform);
        emitter.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        var p = porca.AddComponent<ComportamentoPorca>();
        p.groundcheck = porca.transform.GetChild(0).gameObject;
        foreach (string part in new[] { "Arma", "Botas", "jatos" })
        {
            GameObject g = Obj(part, "Untagged", default, porca.transform);
            g.SetActive(false);
            typeof(ComportamentoPorca).GetField(part).SetValue(p, g);
        }
        p.vida = 100f;
        p.duraTiro = 1f;
        p.myShader = ShieldShader;
        p.Som = new AudioClip("Tiro");
        p.Andando_Som = new AudioClip("Andando");
        p.Pulando_Som = new AudioClip("Pulando");
        foreach (var (field, value) in new (string, object)[] { ("Escudo", shield), ("gravidade", 20f), ("forcaPulo", 8f), ("velocidadeBala", 12f),
            ("prefabBala", Shot<Bala>("Bala", "TiroPlayer")), ("emissorBalaCentral", emitter.transform),
            ("emissorBalaCima", emitter.transform), ("emissorBalaBaixo", emitter.transform) })
            Engine.Serialize(p, field, value);
        return p;
    }

    /// <summary>A turret with its barrel base and tip and its aiming zone, facing yaw.</summary>
    public static Atirador Turret(Vector3 at, float yaw, float zone)
    {
        GameObject turret = Obj("Torreta", "Atirador", at, null, 0.4f, 0.4f);
        turret.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
        var a = turret.AddComponent<Atirador>();
        a.Bcano = Obj("Bcano", "Atirador", default, turret.transform);
        a.Pcano = Obj("Pcano", "Atirador", new Vector3(0f, 0f, 1f), turret.transform);
        a.Mira = Obj("Mira", "TiroNaoPega", at, null, zone, 1f);
        a.Mira.AddComponent<Mira>().Cano = turret;
        a.Projetil = Shot<Tiro>("Projetil", "TiroInimigo");
        a.frequencia = 1;
        return a;
    }

    static void Menu()
    {
        Obj("Menu").AddComponent<ButtonManager>();
        var jogar = Obj("Jogar").AddComponent<ButtonPlay>();
        jogar.source = jogar.gameObject.AddComponent<AudioSource>();
        jogar.BarulhoBotao = new AudioClip("BarulhoBotao");
        var creditos = Obj("BotaoCreditos").AddComponent<Audio>();
        creditos.source = creditos.gameObject.AddComponent<AudioSource>();
        creditos.BarulhoBotao = jogar.BarulhoBotao;
    }

    static void Level()
    {
        SceneID("Scene1");
        Obj("Chao", "Chao", new Vector3(0f, -0.5f, 0f), null, 100f, 0.5f);
        ComportamentoPorca porca = Porca(new Vector3(0f, 0.5f, 0f));
        var cam = Obj("Main Camera", "Untagged", new Vector3(0f, 2f, -10f)).AddComponent<CameraAction>();
        cam.Player = porca.transform;
        cam.Kamera = cam.transform;
        cam.speed = 6f;
        cam.actualPosition = Obj("CameraPos").transform;
        cam.beginLevelRestriction = Obj("Inicio", "Untagged", new Vector3(-5f, 0f, 0f)).transform;
        cam.endLevelRestriction = Obj("Fim", "Untagged", new Vector3(20f, 0f, 0f)).transform;
        Obj("ArmaPickup", "ARMA", new Vector3(3f, 0.5f, 0f), null, 0.3f, 0.3f);
        Turret(new Vector3(11f, 0.5f, 0f), 265f, 3f);
        Obj("Saida", "Untagged", new Vector3(16f, 0.5f, 0f), null, 0.5f, 1f).AddComponent<ControladorDeCena>();
    }
}
