using UnityEngine;

/// <summary>
/// The player's movement on the cube world: AIMovement's gravity, floor alignment, edge wrapping,
/// grounded check and collider swap, plus the maps that ArtificialGravity switches between.
/// </summary>
public class playerMovementt : AIMovement
{
	public enum Map
	{
		cube,
		solar_system
	};
}
