using UnityEngine;

/// <summary>
/// The first E press rivets the block. Every later press rivets the surface behind the target and
/// pulls the two rivets together.
/// </summary>
public class ANIM_block_slam : MonoBehaviour
{
    public GameObject target, block;

    private Quaternion lookRotation;

    private bool lookTarget;

    private RaycastHit hit;

    public GameObject rivetExemplar;

    private GameObject dummy, dummy2;

    private Vector3 point;

    // Start is called before the first frame update
    void Start()
    {
        // The first aim goes at the block, not at the target.
        lookRotation = Quaternion.LookRotation(block.transform.position - transform.position);
        lookTarget = true;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 10);
        if (Input.GetKeyDown(KeyCode.E))
        {
            
            AttachRivet();
        }
    }

    private void AttachRivet() {
        if (lookTarget)
        {
            transform.rotation = lookRotation;
            Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity);
            dummy = Instantiate(rivetExemplar);
            dummy.transform.position = hit.point;
            dummy.transform.rotation = Quaternion.LookRotation(hit.normal);
            dummy.AddComponent<FixedJoint>();
            dummy.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            dummy.GetComponent<Projectile>().rivetedObject = block;
            dummy.GetComponent<Projectile>().connected = true;
            dummy.GetComponent<Gravity>().mobile = true; //a dire mistake indeed, for the fixed rope
            dummy.GetComponent<BoxCollider>().isTrigger = true;

            // Casting from the target away from the block finds the surface for the second rivet.
            // The point is stored here, and the next aim uses it.
            Physics.Raycast(target.transform.position, target.transform.position - block.transform.position, out hit, Mathf.Infinity);
            print(hit.collider.gameObject);
            point = hit.point;
            lookRotation = Quaternion.LookRotation(point - transform.position);
            lookTarget = false;
        }
        else
        {
            transform.rotation = lookRotation;
            Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity);
            dummy2 = Instantiate(rivetExemplar);
            dummy2.transform.position = hit.point;
            dummy2.transform.rotation = Quaternion.LookRotation(hit.normal);
            dummy2.AddComponent<FixedJoint>();
            dummy2.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            dummy2.GetComponent<Projectile>().connected = true;
            dummy2.GetComponent<BoxCollider>().isTrigger = true;
            // Each rivet attracts the other, and both are turned on together.
            dummy2.GetComponent<Gravity>().attractedTo = dummy;
            dummy.GetComponent<Gravity>().attractedTo = dummy2;
            dummy2.GetComponent<Gravity>().on = true;
            dummy.GetComponent<Gravity>().on = true;

            Physics.Raycast(target.transform.position, target.transform.position - block.transform.position, out hit, Mathf.Infinity);
            print(hit.collider.gameObject);
            point = hit.point;
            // lookTarget stays false, so every later press runs this branch again and re-links
            // dummy to a new rivet.
            lookRotation = Quaternion.LookRotation(point - transform.position);
            lookTarget = false;
        }
    }
}
