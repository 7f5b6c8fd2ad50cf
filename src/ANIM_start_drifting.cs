using UnityEngine;

/// <summary>
/// Each E press adds a forward impulse of 60.
/// </summary>
public class ANIM_start_drifting : MonoBehaviour
{
    public GameObject head;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * 60, ForceMode.Impulse);
        }
    }
}
