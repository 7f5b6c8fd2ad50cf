using UnityEngine;

/// <summary>
/// The player's ragdoll switch. The player's playerMovementt is an AIMovement, so the AI's switch
/// serves it unchanged.
/// </summary>
public class RagdollSwitchTest : RagdollSwitch_AI
{
}
