using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game on the stand-in as the example does.</summary>
static class Play
{
    /// <summary>Frames with the contacts that the example's positions imply.</summary>
    public static void Steps(int frames)
    {
        for (int i = 0; i < frames; i++) Program.Step();
    }

    /// <summary>Bare frames: the test sends its own contacts.</summary>
    public static void Frames(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(Program.Dt);
    }

    /// <summary>From the menu into the first level, with Porca settled on the ground.</summary>
    public static ComportamentoPorca Level()
    {
        Program.Start();
        Input.Press("Start");
        Steps(1);
        Input.Release("Start");
        Steps(5);
        return GameObject.Find("Porca").GetComponent<ComportamentoPorca>();
    }

    /// <summary>Porca standing on a ground of the given tag, in a scene whose SceneID has sceneTag.</summary>
    public static ComportamentoPorca Porca(string sceneTag, string groundTag = "Chao")
    {
        Engine.Reset();
        Program.SceneID(sceneTag);
        Program.Obj("Chao", groundTag, new Vector3(0f, -0.5f, 0f), null, 100f, 0.5f);
        ComportamentoPorca porca = Program.Porca(new Vector3(0f, 0.5f, 0f));
        Steps(2);
        return porca;
    }

    /// <summary>A solid object far from everything, for contacts that the test sends.</summary>
    public static GameObject Thing(string tag) => Program.Obj(tag, tag, new Vector3(500f, 500f, 0f), null, 0.1f, 0.1f);

    public static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    public static AudioSource Sound(Component owner, string clip) =>
        owner.GetComponentsInChildren<AudioSource>().Single(s => s.clip != null && s.clip.name == clip);
}
