/*
 * Latches onto the first Player-tagged object it hits. It destroys any Projectile bodies joined to
 * it, turns kinematic, faces the contact point, becomes a child of the hit object and sets onfire
 * on the hit object's running parent and that parent's Animator.
 */
using UnityEngine;

public class ANIM_Piranha_Attack : MonoBehaviour
{
    public bool attacking;

    Vector3 offset;

    void Start()
    {
        attacking = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !attacking)
        {
            foreach(FixedJoint c in GetComponents<FixedJoint>())
            {
                if (c.connectedBody.gameObject.GetComponents<Projectile>().Length > 0)
                {
                    Destroy(c.connectedBody.gameObject);
                }
            }
            GetComponent<Rigidbody>().isKinematic = true;
            // Nothing here clears attacking, so later hits are ignored.
            attacking = true;
            transform.LookAt(collision.contacts[0].point);
            offset = collision.transform.position - transform.position;
            transform.parent = collision.transform;
            collision.gameObject.GetComponentInParent<running>().gameObject.GetComponent<Animator>().SetBool("onfire",true);
            collision.gameObject.GetComponentInParent<running>().onfire = true;
        }
    }
}
