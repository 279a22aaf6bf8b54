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

    public static AudioSource Sound(Component owner, string clip) =>
        owner.GetComponentsInChildren<AudioSource>().Single(s => s.clip != null && s.clip.name == clip);
}
