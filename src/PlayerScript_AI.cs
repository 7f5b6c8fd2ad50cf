using UnityEngine;

/// <summary>
/// The AI's rivet gun. JumpFinding fires it through LaunchRivet, which casts from cam, and its
/// rivets pair through ProjectileHit. It takes no mouse input, so it pauses itself in Awake; Start
/// still builds the view masks that T and G use.
/// </summary>
public class PlayerScript_AI : PlayerScript
{
	void Awake()
	{
		Pause(true);
	}
}
