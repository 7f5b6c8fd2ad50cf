/*
 * Drives one rivet from its spawn to its removal. PlayerScript spawns it at a raycast hit and
 * calls AttachRivet, which pins the rivet to the target's surface. The rivet is either jointed to
 * a movable body or frozen in place on a static one; its Gravity flags are set and it reports back
 * through ProjectileHit for pairing. A moving, unattached rivet also raycasts ahead for layer-11
 * triggers and attaches the same way through InteractableTriggerHit. TurnOnDestroy arms a timer
 * after which the owner clears the whole riveted object, and DestroyThis removes a rivet, its
 * partner and their joints.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    /// <summary>
    /// The owner, whose PlayerScript receives ProjectileHit and DestroyRivetsOnRivetedObject;
    /// AttachRivet sets it.
    /// </summary>
    public GameObject player;
    private Rigidbody rb;
    /// <summary>
    /// Once true, the rivet stops raycasting for triggers, and the attach branches in AttachRivet
    /// and InteractableTriggerHit are skipped.
    /// </summary>
    public bool connected = false;
    GameObject parent;
    GameObject oldParent;
    /// <summary>
    /// The object this rivet is pinned to; null until attached.
    /// </summary>
    public GameObject rivetedObject;
    RaycastHit hitInfo;
    GameObject dummyObject;
    public bool playerConnected = false;
    bool destroy = false;
    /// <summary>
    /// Seconds left before the owner clears the riveted object; it counts down only while destroy
    /// is true.
    /// </summary>
    float destroyTimer;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (connected == false)
        {
            // Casts along the velocity over a length equal to the speed, so a rivet at 20 units
            // per second checks 20 units ahead each frame. It hits layer 11 only, triggers
            // included. The return value is ignored, and the collider check below stands in for
            // it.
            Physics.Raycast(transform.position, rb.velocity.normalized, out hitInfo, rb.velocity.magnitude, (1 << 11), QueryTriggerInteraction.Collide);
            if (hitInfo.collider != null)
            {
                print(hitInfo.collider.gameObject);
                InteractableTriggerHit(hitInfo);
            }
        }
        else
        {
            if (destroy == true)
            {
                // Counts real time down from the 3 seconds set by TurnOnDestroy; at zero, the
                // owner removes every rivet on the riveted object, this one included.
                destroyTimer -= Time.deltaTime;
                if (destroyTimer <= 0)
                {
                    player.GetComponent<PlayerScript>().DestroyRivetsOnRivetedObject(rivetedObject);
                }
            }
        }
    }

    /// <summary>
    /// Removes this rivet and its partner. It requires a paired rivet, because the partner comes
    /// from Gravity.attractedTo as ProjectileHit wires it.
    /// </summary>
    public void DestroyThis()
    {
        dummyObject = GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject;
        foreach (FixedJoint x in dummyObject.GetComponents<FixedJoint>())
        {
            if (x.connectedBody.gameObject == GetComponent<Gravity>().attractedTo)
            {
                // This joint is removed immediately, unlike this rivet's own joint further down,
                // which is removed with deferred Destroy.
                DestroyImmediate(x);
            }
        }
        // The partner's object gets gravity back only when it holds no other joints. The joint
        // above is removed at once, so it is not counted here.
        if ((dummyObject.GetComponents<ArtificialGravity>().Length > 0) && (dummyObject.GetComponents<FixedJoint>().Length == 0))
        {
            dummyObject.GetComponent<ArtificialGravity>().gravityOn = true;
        }

        // The partner is destroyed here; this rivet's joint and this rivet itself go at the end of
        // the frame.
        Destroy(GetComponent<Gravity>().attractedTo);

        foreach (FixedJoint x in rivetedObject.GetComponents<FixedJoint>())
        {
            if (x.connectedBody.gameObject == this.gameObject)
            {
                Destroy(x);
            }
        }


        Destroy(this.gameObject);
    }

    /// <summary>
    /// Arms the countdown that Update runs once the rivet is connected; calling it again restarts
    /// the countdown at 3 seconds.
    /// </summary>
    public void TurnOnDestroy()
    {
        destroy = true;
        destroyTimer = 3;
    }


    /// <summary>
    /// Attach path for a rivet that flew into a layer-11 trigger, with velocity zeroed first. A
    /// body that has a Rigidbody and is not itself a rivet gets a FixedJoint to this rivet and
    /// marks it mobile. A body without a Rigidbody pins the rivet kinematically. Hitting another
    /// rivet or the owner destroys this one.
    /// </summary>
    void InteractableTriggerHit(RaycastHit hitInfo)
    {
        if (connected == false)
        {
            dummyObject = hitInfo.collider.gameObject;
            rb.velocity = new Vector3(0, 0, 0);

            if (hitInfo.collider.gameObject != player)
            {
                if ((dummyObject.GetComponents<Rigidbody>().Length > 0) && (dummyObject.GetComponents<Projectile>().Length == 0))
                {
                    gameObject.transform.position = hitInfo.point;
                    gameObject.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
                    // Moves the rivet 0.02 back along its new forward, the surface normal, so it
                    // sits just inside the surface.
                    gameObject.transform.Translate((-0.02f) * gameObject.transform.forward, Space.World);

                    dummyObject.AddComponent<FixedJoint>();
                    // AddComponent appends, so the last FixedJoint in the array is the one just
                    // added.
                    dummyObject.GetComponents<FixedJoint>()[dummyObject.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    // Making the collider a trigger stops the jointed rivet from colliding
                    // physically with what it rides on.
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;
                    rivetedObject = dummyObject;
                    player.GetComponent<PlayerScript>().ProjectileHit(this.gameObject);

                    dummyObject.GetComponent<FlagCube>().RivetFlag();
                }
                else if (dummyObject.GetComponents<Rigidbody>().Length == 0)
                {
                    // Against a static object, the rivet becomes kinematic and gravity-free so it
                    // stays where it is placed; mobile false marks it as a fixed anchor for
                    // ProjectileHit.
                    rb.isKinematic = true;
                    rb.velocity = new Vector3(0, 0, 0);
                    rb.useGravity = false;
                    gameObject.GetComponent<Gravity>().mobile = false;
                    gameObject.GetComponent<Gravity>().on = true;
                    connected = true;
                    gameObject.transform.position = hitInfo.point;
                    gameObject.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
                    gameObject.transform.Translate((-0.02f) * gameObject.transform.forward, Space.World);
                    rivetedObject = dummyObject;
                    player.GetComponent<PlayerScript>().ProjectileHit(this.gameObject);

                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Called right after Instantiate, before this component's Start has run, which is why rb is
    /// fetched here. It clears any pending destroy, takes the owner and faces a point 2 units along
    /// the main camera's view ray before choosing how to attach.
    /// </summary>
    public void AttachRivet(GameObject target, Vector3 point, Vector3 normal, GameObject playerInput)
    {
        if(rivetedObject != null)
        {
            print(rivetedObject);
        }
        else
        {
            print("Not riveted");
        }

        destroy = false;
        player = playerInput;
        rb = GetComponent<Rigidbody>();
        transform.LookAt(new Ray(Camera.main.transform.position, Camera.main.transform.forward).GetPoint(2f));
        rb.useGravity = false;
        // BlueShift runs on any target with BlueFade, even when the attach branches below are
        // skipped.
        if(target.GetComponents<BlueFade>().Length > 0)
        {
            target.GetComponent<BlueFade>().BlueShift();
        }

        if (connected == false)
        {
            rb.velocity = new Vector3(0, 0, 0);

            // Branch order matters: any target with a Rigidbody takes the jointed path first, so
            // the Paneling branch only sees panels that have no Rigidbody yet.
            if (target != player)
            {
                if (target.GetComponents<Rigidbody>().Length > 0)
                {
                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate((-0.02f) * gameObject.transform.forward, Space.World);

                    target.AddComponent<FixedJoint>();
                    target.GetComponents<FixedJoint>()[target.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;
                    rivetedObject = target;

                    // Only a target tagged Player sets Gravity.playerConnected, which
                    // ProjectileHit reads to choose ragdoll handling; otherwise wrecking balls and
                    // flag cubes are told about the rivet.
                    if (rivetedObject.tag == "Player")
                    {
                        GetComponent<Gravity>().playerConnected = true;
                        print("Player Connected: " + GetComponent<Gravity>().playerConnected);
                    }
                    else if (target.GetComponents<WreckingBall>().Length > 0)
                    {
                        target.GetComponent<WreckingBall>().WreckingBallRivetTrackAdd(gameObject);
                    }
                    else if (target.GetComponents<FlagCube>().Length > 0)
                    {
                        target.GetComponent<FlagCube>().RivetFlag();
                    }

                    // Reported only after mobile and playerConnected are set, since ProjectileHit
                    // reads both from this rivet's Gravity.
                    player.GetComponent<PlayerScript>().ProjectileHit(this.gameObject);
                }
                else if (target.tag == "Paneling")
                {
                    rb.velocity = new Vector3(0, 0, 0);
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;
                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate((-0.02f) * gameObject.transform.forward, Space.World);

                    rivetedObject = target;

                    // Always true here, because this branch is reached only without a Rigidbody.
                    // The panel gets a frozen, gravity-free Rigidbody, its helper components and
                    // the joint, and ProjectileHit unfreezes it when a pair completes. From then
                    // on the panel has a Rigidbody, so later rivets on it take the first branch.
                    if (rivetedObject.GetComponents<Rigidbody>().Length == 0)
                    {
                        rivetedObject.AddComponent<Rigidbody>();
                        rivetedObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
                        rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        rivetedObject.GetComponent<Rigidbody>().useGravity = false;
                        rivetedObject.AddComponent<PanelingBlueFade>();
                        rivetedObject.GetComponent<PanelingBlueFade>().SetColor();
                        rivetedObject.AddComponent<Slam>();
                        rivetedObject.AddComponent<ArtificialGravity>();
                        target.AddComponent<FixedJoint>();
                        target.GetComponents<FixedJoint>()[target.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;

                    }
                    rivetedObject.GetComponent<PanelingBlueFade>().BlueShift();

                    player.GetComponent<PlayerScript>().ProjectileHit(this.gameObject);

                    if (rivetedObject != null)
                    {
                        print(rivetedObject);
                    }
                    else
                    {
                        print("Not riveted");
                    }
                }
                else if (target.GetComponents<Rigidbody>().Length == 0)
                {
                    // A static target leaves the rivet kinematic with mobile false, marking it as
                    // an anchor.
                    rb.isKinematic = true;
                    rb.velocity = new Vector3(0, 0, 0);
                    gameObject.GetComponent<Gravity>().mobile = false;
                    gameObject.GetComponent<Gravity>().on = true;
                    connected = true;
                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate((-0.02f) * gameObject.transform.forward, Space.World);
                    rivetedObject = target;
                    player.GetComponent<PlayerScript>().ProjectileHit(this.gameObject);
                    if (rivetedObject != null)
                    {
                        print(rivetedObject);
                    }
                    else
                    {
                        print("Not riveted");
                    }
                }
                else
                {
                    Destroy(gameObject);
                }
                if (rivetedObject != null)
                {
                    print(rivetedObject);
                }
                else
                {
                    print("Not riveted");
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
