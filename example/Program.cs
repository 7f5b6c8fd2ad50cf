// The start: runs the arena scene frame by frame with a player's input, then prints what the
// game's own objects show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

const float frameTime = 0.02f;
Arena arena = Arena.Build();
Camera view = arena.Player.GetComponentInChildren<Camera>();

Engine.Frame(frameTime);
// The scene's start events.
arena.AI.SendMessage("InstantiateBlockList");
arena.AI.SendMessage("StartAI", true);
Engine.Frame(frameTime);

// T for the normal view, then the right mouse button while grounded for the gravity view.
Engine.Press(KeyCode.T);
Engine.Frame(frameTime);
Engine.Press(KeyCode.Mouse1);
Engine.Frame(frameTime);

// Aim at a block and fire, then at the player's own goal and fire.
foreach (GameObject target in new[] { arena.Blocks[0], arena.PlayerGoal })
{
    view.transform.LookAt(target.transform.position);
    Engine.Press(KeyCode.Mouse0);
    Engine.Frame(frameTime);
}

string Score(GameObject goal) => goal.GetComponentInChildren<ScoreDisplay>().GetComponent<Text>().text;
for (int frame = 0; frame < 1500 && (Score(arena.PlayerGoal) == "" || Score(arena.AIGoal) == ""); frame++)
    Engine.Frame(frameTime);

PlayerControl menu = arena.Controller.GetComponent<PlayerControl>();
Console.WriteLine($"view mask: {Camera.main.cullingMask}");
Console.WriteLine($"player goal: {Score(arena.PlayerGoal)} (menu {menu.playerScores[0].text})");
Console.WriteLine($"AI goal: {Score(arena.AIGoal)} (menu {menu.playerScores[1].text})");
Console.WriteLine("in the trove: " + string.Join(", ", arena.Blocks.Select(b => $"{b.transform.position} {b.GetComponent<TreasureTroveToken>().inTrove}")));
