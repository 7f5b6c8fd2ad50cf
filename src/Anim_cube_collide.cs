using UnityEngine;

/// <summary>
/// On the parent of a frozen group of blocks: a block that is hit is freed and carries on with the
/// hitter's velocity, once.
/// </summary>
public class Anim_cube_collide : MonoBehaviour
{
	public void LaunchCube(Rigidbody hitter, Rigidbody block)
	{
		block.constraints = RigidbodyConstraints.None;
		block.AddForce(hitter.velocity, ForceMode.Impulse);
		block.GetComponent<ANIM_BlockCollider>().started = true;
	}
}
