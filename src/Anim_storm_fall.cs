using UnityEngine;

/// <summary>
/// A storm block flies at its point and falls once it is there.
/// </summary>
public class Anim_storm_fall : MonoBehaviour
{
	Vector3 point;

	// Update is called once per frame
	void Update()
	{
		// Within the block's size of the point, so a block that lands on its point counts.
		if ((transform.position - point).magnitude < 3)
		{
			GetComponent<Rigidbody>().useGravity = true;
		}
	}

	public void SetPoint(Vector3 input)
	{
		point = input;
	}
}
