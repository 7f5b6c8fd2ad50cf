using UnityEngine;

/// <summary>
/// Constant push along world +x of 9.8 units of force. This is not an acceleration, so it depends
/// on mass.
/// </summary>
public class ANIM_falling_right : MonoBehaviour
{
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        rb.AddForce(new Vector3(9.8f, 0, 0));
    }
}
