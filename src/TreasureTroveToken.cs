using UnityEngine;

/// <summary>
/// Marks a block that scores in a goal. A goal's trigger puts it in the trove and scores the point
/// for that goal; leaving the trigger takes it out again.
/// </summary>
public class TreasureTroveToken : MonoBehaviour
{
	public bool inTrove;

	public void SetTroveCylinder(GameObject goal)
	{
		inTrove = true;
		goal.GetComponent<GoalCylinderScript>().ScorePoint();
	}

	public void LeaveTroveCylinder()
	{
		inTrove = false;
	}
}
