using UnityEngine;

/// <summary>
/// Flags falling once nothing lies below. The flag is never cleared here.
/// </summary>
public class ANIM_Falling_check : MonoBehaviour
{
    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The ray starts one unit above the origin, so a floor right at the feet is still hit.
        if (!Physics.Raycast(transform.position + transform.up, -transform.up, Mathf.Infinity))
        {
            anim.SetBool("falling", true);
        }
    }
}
