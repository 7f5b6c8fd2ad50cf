/*
 * Freezes the block's Rigidbody at start, then, while started is false, passes each colliding body
 * and its own Rigidbody to the parent's Anim_cube_collide.LaunchCube.
 */
using UnityEngine;

public class ANIM_BlockCollider : MonoBehaviour
{
    public bool started;

    private void Start()
    {
        started = false; 
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }

    private void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!started)
        {
            GetComponentInParent<Anim_cube_collide>().LaunchCube(collision.rigidbody, GetComponent<Rigidbody>());
        }
    }
}
