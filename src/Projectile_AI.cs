using UnityEngine;

/// <summary>
/// The AI's rivet. It attaches, pairs and is destroyed as the player's rivet is.
/// </summary>
public class Projectile_AI : Projectile
{
}
