using UnityEngine;

/// <summary>
/// Switches a character between its controller and its ragdoll, and its bodies' artificial
/// gravity on and off.
/// </summary>
public class RagdollSwitch_AI : MonoBehaviour
{
	/// <summary>
	/// input is the bones' isKinematic: false lets physics move the limbs. The body itself keeps
	/// its own Rigidbody as it is.
	/// </summary>
	public void TurnOnRagdoll(bool input)
	{
		GetComponent<AIMovement>().SwitchModes(AIMovement.CurrentMode.ragdoll);
		GetComponent<Animator>().enabled = false;
		foreach (Rigidbody bone in GetComponentsInChildren<Rigidbody>())
		{
			if (bone.gameObject != gameObject)
			{
				bone.isKinematic = input;
			}
		}
	}

	public void ArtificialGravityMode(bool input)
	{
		foreach (ArtificialGravity gravity in GetComponentsInChildren<ArtificialGravity>())
		{
			gravity.gravityOn = input;
		}
	}
}
