using UnityEngine;

/// <summary>
/// A panel freed by rivets knocks over the player it slams into.
/// </summary>
public class Slam : DominoControl
{
}
