using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of the rivets fixed to the ball.
/// </summary>
public class WreckingBall : MonoBehaviour
{
	public List<GameObject> rivets = new List<GameObject>();

	public void WreckingBallRivetTrackAdd(GameObject rivet)
	{
		rivets.Add(rivet);
	}
}
