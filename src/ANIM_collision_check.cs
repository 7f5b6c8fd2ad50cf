using UnityEngine;

/// <summary>
/// Starts the parent's fall when a BoxCollider hits this object.
/// </summary>
public class ANIM_collision_check : MonoBehaviour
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
        if (collision.collider.gameObject.GetComponents<BoxCollider>().Length > 0)
        {
            print(collision.contacts.Length);
            // The push is 20 units along the negative right of this object's Anim_Start_Falling
            // parent.
            collision.collider.gameObject.GetComponentInParent<Anim_Start_Falling>().StartFalling(collision.gameObject.GetComponent<Rigidbody>(),-GetComponentInParent<Anim_Start_Falling>().gameObject.transform.right * 20);
            
        }
    }
}
