using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the GameController: each player's goal, and at the same index that player's score Text in
/// the players' menu.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public List<GameObject> playerGoals;
	public List<Text> playerScores;

	public void SetPlayerMenuScore(GameObject goal, int score)
	{
		playerScores[playerGoals.IndexOf(goal)].text = score.ToString();
	}
}
