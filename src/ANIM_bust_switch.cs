using UnityEngine;

/// <summary>
/// falling starts true and is only ever set true again, so it stays true.
/// </summary>
public class ANIM_bust_switch : MonoBehaviour
{
    public bool falling;

    // Start is called before the first frame update
    void Start()
    {
        falling = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Within 15 units of the world origin.
        if (transform.position.magnitude <= 15)
        {
            falling = true;
        }
    }
}
