using UnityEngine;

/// <summary>
/// Marker component used to find the root of a detachable group.
/// </summary>
public class ANIM_Parent_placeholder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
