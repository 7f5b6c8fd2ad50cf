/*
 * Fires two rivets on E presses and links them by mutual Gravity attraction. The first lands where
 * the aim at block hits and is recorded as riveted to block. The aim then moves to the point found
 * by casting from target away from block.
 */
using UnityEngine;

public class ANIM_block_slam : MonoBehaviour
{
    public GameObject target, block;

    private Quaternion lookRotation;

    private bool lookTarget;

    private RaycastHit hit;

    public GameObject rivetExemplar;

    private GameObject firstRivet, secondRivet;

    private Vector3 point;

    // Start is called before the first frame update
    void Start()
    {
        lookRotation = Quaternion.LookRotation(block.transform.position - transform.position);
        lookTarget = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward lookRotation by deltaTime × 10 each frame; each branch snaps to it before
        // casting so the rivet lands on the exact aim.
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
            firstRivet = Instantiate(rivetExemplar);
            firstRivet.transform.position = hit.point;
            firstRivet.transform.rotation = Quaternion.LookRotation(hit.normal);
            firstRivet.AddComponent<FixedJoint>();
            firstRivet.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            // rivetedObject is block even when the ray hit something in front of it.
            firstRivet.GetComponent<Projectile>().rivetedObject = block;
            firstRivet.GetComponent<Projectile>().connected = true;
            firstRivet.GetComponent<Gravity>().mobile = true; //a dire mistake indeed, for the fixed rope
            firstRivet.GetComponent<BoxCollider>().isTrigger = true;

            // Target minus block points away from block, so the ray finds the surface beyond
            // target on the block-to-target line, and that hit becomes the next aim.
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
            secondRivet = Instantiate(rivetExemplar);
            secondRivet.transform.position = hit.point;
            secondRivet.transform.rotation = Quaternion.LookRotation(hit.normal);
            secondRivet.AddComponent<FixedJoint>();
            secondRivet.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            secondRivet.GetComponent<Projectile>().connected = true;
            secondRivet.GetComponent<BoxCollider>().isTrigger = true;
            // Each rivet's Gravity targets the other, and both switch on only once the pair
            // exists.
            secondRivet.GetComponent<Gravity>().attractedTo = firstRivet;
            firstRivet.GetComponent<Gravity>().attractedTo = secondRivet;
            secondRivet.GetComponent<Gravity>().on = true;
            firstRivet.GetComponent<Gravity>().on = true;

            // Recomputes the aim point as the first branch does, so it follows target and block if
            // they have moved.
            Physics.Raycast(target.transform.position, target.transform.position - block.transform.position, out hit, Mathf.Infinity);
            print(hit.collider.gameObject);
            point = hit.point;
            // lookTarget stays false, so every later press runs this branch again and re-links
            // firstRivet to a new rivet.
            lookRotation = Quaternion.LookRotation(point - transform.position);
            lookTarget = false;
        }
    }
}
