using UnityEngine;

/// <summary>
/// Part of a group that stands still until hit from outside the group.
/// </summary>
public class ANIM_storm_collision_fall : MonoBehaviour
{
    public bool fallen;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Hits from siblings in the same group are ignored, so pieces knocking each other do not
        // trigger the collapse.
        if (!fallen && collision.gameObject.GetComponentsInParent<ANIM_storm_collision_fall_parent>().Length == 0)
        {
            GetComponentInParent<ANIM_storm_collision_fall_parent>().CollisionFall();
            // Only a hitter with a Rigidbody has a velocity to pass on.
            if (collision.rigidbody != null)
            {
                GetComponent<Rigidbody>().AddForce(collision.rigidbody.velocity * 20, ForceMode.Impulse);
                print("COLLISION:" + collision.rigidbody.velocity);
            }
        }
    }

    public void Fall()
    {
        fallen = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; 
    }
}
