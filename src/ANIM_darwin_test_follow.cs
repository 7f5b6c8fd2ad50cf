using UnityEngine;

/// <summary>
/// Sets velocity equal to the offset to spot, so it closes in quickly when far away and slows down
/// as it nears.
/// </summary>
public class ANIM_darwin_test_follow : MonoBehaviour
{
    public GameObject spot;

    private Rigidbody rb;

    public bool follow;

    // Start is called before the first frame update
    void Start()
    {
        follow = true;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (follow)
        {
            rb.velocity = spot.transform.position - transform.position;
        }
    }
}
