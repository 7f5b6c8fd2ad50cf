using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a goal's score in the Text on this object.
/// </summary>
public class ScoreDisplay : MonoBehaviour
{
	public void UpdateDisplay(int score)
	{
		GetComponent<Text>().text = score.ToString();
	}
}
