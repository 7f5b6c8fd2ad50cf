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

    // Update is called once per frame
    void Update()
    {
        rb.AddForce((planet.transform.position - transform.position).normalized * 19.6f);
    }
}
