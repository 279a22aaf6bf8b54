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
        Input.SetAxis("Horizontal", -0.5f);
        Steps(30);
        Assert.Equal(1.25f, porca.transform.position.x, 2);
        Assert.Equal(270f, porca.transform.eulerAngles.y, 2);
        Assert.Equal(0f, porca.transform.position.z);
    }
}
