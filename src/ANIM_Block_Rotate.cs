using UnityEngine;

/// <summary>
/// Spins around its own forward axis at a quarter turn per second.
/// </summary>
public class ANIM_Block_Rotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(transform.position, transform.forward, 360 * Time.deltaTime / 4);
    }
}
