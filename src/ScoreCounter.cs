using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the points scored and shows the count in the Text on this object.
/// </summary>
public class ScoreCounter : MonoBehaviour
{
	int score;

	public void IncrementScore()
	{
		score++;
		GetComponent<Text>().text = score.ToString();
	}
}
