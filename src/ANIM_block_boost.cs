using UnityEngine;

/// <summary>
/// One impulse along world +x when the object spawns.
/// </summary>
public class ANIM_block_boost : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().AddForce(new Vector3(30, 0, 0), ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
