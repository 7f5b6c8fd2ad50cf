using UnityEngine;

/// <summary>
/// A riveted object flashes blue and eases back to its own colour in about a second.
/// </summary>
public class BlueFade : MonoBehaviour
{
	Color originalColor;
	float timer;

	// Recorded in Awake: a panel is given its fade, recorded and shifted in one frame, so a Start
	// would record the blue.
	void Awake()
	{
		SetColor();
	}

	void Update()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			GetComponent<Renderer>().material.color = Color.Lerp(originalColor, Color.blue, timer);
		}
	}

	public void SetColor()
	{
		originalColor = GetComponent<Renderer>().material.color;
	}

	public void BlueShift()
	{
		GetComponent<Renderer>().material.color = Color.blue;
		timer = 1;
	}
}
