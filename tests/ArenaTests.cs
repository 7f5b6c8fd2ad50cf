using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : Scene
{
    [Fact]
    public void PlayerRivetsABlockIntoItsGoal()
    {
        Arena arena = Arena.Build();
        Frames(2);
        Camera view = Camera.main;
        foreach (GameObject target in new[] { arena.Blocks[0], arena.PlayerGoal })
        {
            view.transform.LookAt(target.transform.position);
            Press(KeyCode.Mouse0);
        }
        Frames(50);
        Assert.True(arena.Blocks[0].GetComponent<TreasureTroveToken>().inTrove);
        Assert.Equal("1", arena.PlayerGoal.GetComponentInChildren<ScoreDisplay>().GetComponent<Text>().text);
        Assert.Equal("1", arena.Controller.GetComponent<PlayerControl>().playerScores[0].text);
    }
}
