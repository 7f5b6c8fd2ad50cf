using UnityEngine;

/// <summary>
/// On the parent of a group of pieces: a piece that is hit is freed and pushed.
/// </summary>
public class Anim_Start_Falling : MonoBehaviour
{
	public void StartFalling(Rigidbody body, Vector3 push)
	{
		body.isKinematic = false;
		body.constraints = RigidbodyConstraints.None;
		body.AddForce(push, ForceMode.Impulse);
	}
}
