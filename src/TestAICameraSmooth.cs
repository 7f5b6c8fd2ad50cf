using UnityEngine;

/// <summary>
/// Eases a camera toward a target rotation each frame, as the other camera scripts do. The target
/// is in world space from UpdateTargetRotation and in local space from RealignCamera; SwitchMode
/// turns the easing off and back on.
/// </summary>
public class TestAICameraSmooth : MonoBehaviour
{
	Quaternion targetRotation;
	bool local;
	bool off;

	// Use this for initialization
	void Start()
	{
		targetRotation = transform.rotation;
	}

	// Update is called once per frame
	void Update()
	{
		if (off)
		{
			return;
		}
		if (local)
		{
			transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, 10f * Time.deltaTime);
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 10f * Time.deltaTime);
		}
	}

	public void UpdateTargetRotation(Quaternion input)
	{
		targetRotation = input;
		local = false;
	}

	public void RealignCamera(Quaternion input)
	{
		targetRotation = input;
		local = true;
	}

	public void SwitchMode()
	{
		off = !off;
	}
}
