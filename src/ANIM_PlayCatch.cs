/*
 * Places a pair of linked rivets on E presses. The first rivet goes where the aim at target lands
 * and the second where the aim at point lands, and then their Gravity components attract each
 * other. currentLoop tracks which rivet comes next, and Update keeps easing toward the current
 * aim.
 */
using UnityEngine;

public class ANIM_PlayCatch : MonoBehaviour
{
    public GameObject target;
    public GameObject rivetExemplar;

    private Quaternion lookRotation;

    private RaycastHit hit;

    private GameObject firstRivet, secondRivet;

    public Vector3 point;

    private bool currentLoop;

    public int skipInt;

    private int incInt;

    // Start is called before the first frame update
    void Start()
    {
        incInt = 0;
        lookRotation = Quaternion.LookRotation(target.transform.position - transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        if (!currentLoop)
        {
            // This refresh runs only while currentLoop is false, so after the first rivet the aim
            // stays on point.
            lookRotation = Quaternion.LookRotation(target.transform.position - transform.position);
        }
        // Turns deltaTime × 10 of the way each frame, about 0.17 at 60 fps; AttachRivet snaps to
        // the exact aim before casting.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 10);
        if (Input.GetKeyDown(KeyCode.E))
        {
            // After a pair is made skipInt is 2, so the next two presses only count down and the
            // third starts a new pair.
            if (skipInt > 0)
            {
                skipInt--;
            }
            else
            {
                AttachRivet(currentLoop);
            }
        }
    }

    private void AttachRivet(bool input)
    {
        transform.rotation = lookRotation;
        Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity);
        print(hit.collider.gameObject);
        if (!input)
        {
            firstRivet = Instantiate(rivetExemplar);
            firstRivet.name = gameObject.name + incInt;

            firstRivet.transform.position = hit.point;
            firstRivet.transform.rotation = Quaternion.LookRotation(hit.normal);
            firstRivet.GetComponent<BoxCollider>().isTrigger = true;
            firstRivet.GetComponent<Projectile>().rivetedObject = hit.collider.gameObject;
            firstRivet.GetComponent<Projectile>().connected = true;
            firstRivet.AddComponent<FixedJoint>();
            firstRivet.GetComponent<Gravity>().mobile = true;
            firstRivet.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            firstRivet.GetComponent<Projectile>().player = gameObject;
            lookRotation = Quaternion.LookRotation(point - transform.position);
        }
        else
        {
            secondRivet = Instantiate(rivetExemplar);
            secondRivet.name = gameObject.name + incInt;
            secondRivet.transform.position = hit.point;
            secondRivet.transform.rotation = Quaternion.LookRotation(hit.normal);
            secondRivet.GetComponent<BoxCollider>().isTrigger = true;
            secondRivet.GetComponent<Projectile>().rivetedObject = hit.collider.gameObject;
            secondRivet.GetComponent<Projectile>().connected = true;
            secondRivet.AddComponent<FixedJoint>();
            secondRivet.GetComponent<FixedJoint>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody>();
            secondRivet.GetComponent<Gravity>().attractedTo = firstRivet;
            firstRivet.GetComponent<Gravity>().attractedTo = secondRivet;
            secondRivet.GetComponent<Projectile>().player = gameObject;
            secondRivet.GetComponent<Gravity>().on = true;
            firstRivet.GetComponent<Gravity>().on = true;
            // Destroys every Rivet-tagged object whose Projectile.player is another object,
            // leaving this object's rivets.
            foreach (GameObject b in GameObject.FindGameObjectsWithTag("Rivet"))
            {
                if (b.GetComponent<Projectile>().player != gameObject)
                {
                    Destroy(b);
                }
            }
            skipInt = 2;
        }

        // Flips after each rivet so presses alternate between the two branches.
        currentLoop = !currentLoop;
    }
}
