using UnityEngine;

/// <summary>
/// Stays kinematic until a Player-tagged collider hits it while its ANIM_bust_switch reports
/// falling.
/// </summary>
public class ANIM_Panel_Burst : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The hitting collider must have an ANIM_bust_switch in a parent.
        if (collision.collider.gameObject.tag == "Player" && collision.collider.GetComponentInParent<ANIM_bust_switch>().falling)
        {
            print(collision.collider.gameObject);
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
