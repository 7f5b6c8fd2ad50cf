using UnityEngine;

/// <summary>
/// Pulls toward the planet with a force of 19.6 (twice 9.8), whatever the distance.
/// </summary>
public class Anim_Artificial_Gravity : MonoBehaviour
{
    public GameObject planet;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        rb.AddForce((planet.transform.position - transform.position).normalized * 19.6f);
    }
}
