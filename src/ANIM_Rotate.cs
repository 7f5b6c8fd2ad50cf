using UnityEngine;

/// <summary>
/// Spins about world up at 30 degrees per second.
/// </summary>
public class ANIM_Rotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(transform.position, new Vector3(0, 1f, 0), Time.deltaTime * 30);
    }
}
