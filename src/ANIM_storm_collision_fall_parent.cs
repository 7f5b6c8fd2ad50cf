using UnityEngine;

/// <summary>
/// Stops the group's animation and frees every piece to fall.
/// </summary>
public class ANIM_storm_collision_fall_parent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CollisionFall()
    {
        // The Animator is turned off first, so it no longer drives the pieces once physics takes
        // over.
        GetComponent<Animator>().enabled = false;
        foreach (ANIM_storm_collision_fall a in GetComponentsInChildren<ANIM_storm_collision_fall>())
        {
            a.Fall();
        }
    }
}
