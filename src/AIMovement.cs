/*
 * Moves a Rigidbody character over the faces of a box whose faces lie at ±16 on each axis, using
 * its own gravity vector in place of Unity's. In controller mode, each Update predicts the next
 * step while rotationalOther holds and no jump is running. It rolls the body over an edge when two
 * axes pass ±16, otherwise tilts it to the surface beneath, then pulls it along gravity when not
 * grounded. GravJump launches toward the jump icon, Update eases the body toward the icon's
 * rotation, and OnCollisionEnter on a Wall ends the jump and realigns the body. SwitchModes swaps
 * between the root BoxCollider and the child colliders.
 */
using UnityEngine;

public class AIMovement : MonoBehaviour
{
    public bool rotationalOther;
    /// <summary>
    /// Counts the axes of the predicted point that lie past ±16; exactly 2 selects the edge roll,
    /// while 0, 1 or 3 fall through to surface alignment.
    /// </summary>
    int rotateCheck;

    public GameObject cam;
    public GameObject head;
    private Rigidbody rb;
    private GameObject player;
    private Animator anim;
    public Vector3 gravity;
    public GameObject floor;
    public Quaternion targetRotationX;
    private Quaternion targetRotationY;
    private Quaternion headRotation, jumpRotation;

    private bool grounded;
    public float groundedDistance;

    private Vector3 projectedPoint;

    public float rotationGroundedDistance;

    public GameObject jumpIcon;
    public bool jumping;
    private Material jumpMat;

    private Vector3 rotatePoint;

    private int notJump;

    RaycastHit surfaceHit;

    private float currTime;

    private float headClamp;

    public GameObject camGyro, headGyro;

    private Quaternion savedRotation;

    Vector3 edgeToProjected;
    Vector3 edgeToPosition;

    public GameObject jumpTargetPrefab;

    public enum CurrentMode
    {
        controller,
        ragdoll
    };

    public CurrentMode mode;

    private bool paused;

    RagdollSwitch_AI ragdollScript;


    private void Start()
    {
        ragdollScript = GetComponent<RagdollSwitch_AI>();

        SwitchModes(CurrentMode.controller);

        player = gameObject;
        if (player == null)
        {
            player = GameObject.Find("AI");
        }
        anim = player.GetComponent<Animator>();
        // Layer mask holding every layer but layer 8: 1 << 8 is 256, and ~ keeps all the other
        // bits.
        notJump = 1 << 8;
        notJump = ~notJump;
        grounded = true;
        rb = GetComponent<Rigidbody>();
        targetRotationX = camGyro.transform.rotation;
        targetRotationY = cam.transform.localRotation;
        headRotation = head.transform.rotation;
        rb.useGravity = false; //means use artificial gravity for the love of god leave this alone
        jumpIcon = GetComponentInChildren<JumpTarget>().gameObject;
        jumpMat = jumpIcon.GetComponent<Renderer>().material;
        rb.maxAngularVelocity = 10f;
    }

    private void Update()
    {
        if (paused == false)
        {
            if (mode == CurrentMode.controller)
            {
                if (jumping)
                {
                    // Caps the timer at 2 so currTime / 2 never exceeds 1; at 1.99 with a 0.02
                    // frame it becomes 2, not 2.01.
                    if (currTime + Time.deltaTime > 2)
                    {
                        currTime = 2;
                    }

                    else
                    {
                        currTime += Time.deltaTime;
                    }
                   
                    // Restores the camera's world rotation after the body turns, so the jump slerp
                    // does not swing the view.
                    savedRotation = cam.transform.rotation;
                    // Slerps from the current rotation each frame, so the body keeps closing on
                    // jumpRotation; at 1 s the factor is 0.5, and from 2 s it snaps fully.
                    transform.rotation = Quaternion.Slerp(transform.rotation, jumpRotation, currTime / 2);
                    cam.transform.rotation = savedRotation;
                }

                rb.angularVelocity = new Vector3(0, 0, 0);
                if (rotationalOther && !jumping)
                {
                    // Predicted point one frame ahead at 9 × 0.824 = 7.416 units per second along
                    // forward, about 0.124 units at 60 fps.
                    projectedPoint = transform.position + 9f * transform.forward * 0.824f * Time.deltaTime;
                    rotateCheck = 0;

                    // rotatePoint becomes the predicted point clamped into the ±16 box, and each
                    // clamped axis raises rotateCheck.
                    rotatePoint = new Vector3(0, 0, 0);
                    if (projectedPoint.x > 16)
                    {
                        rotateCheck++;
                        rotatePoint.x = 16;
                    }
                    else if (projectedPoint.x < -16)
                    {
                        rotateCheck++;
                        rotatePoint.x = -16;
                    }
                    else
                    {
                        rotatePoint.x = projectedPoint.x;
                    }


                    if (projectedPoint.y > 16)
                    {
                        rotateCheck++;
                        rotatePoint.y = 16;
                    }
                    else if (projectedPoint.y < -16)
                    {
                        rotateCheck++;
                        rotatePoint.y = -16;
                    }
                    else
                    {
                        rotatePoint.y = projectedPoint.y;
                    }

                    if (projectedPoint.z > 16)
                    {
                        rotateCheck++;
                        rotatePoint.z = 16;
                    }
                    else if (projectedPoint.z < -16)
                    {
                        rotateCheck++;
                        rotatePoint.z = -16;
                    }
                    else
                    {
                        rotatePoint.z = projectedPoint.z;
                    }

                    // Example: standing on the +x face at (17, 15.95, 3) and stepping to (17,
                    // 16.07, 3) clamps x and y, so rotateCheck is 2 and the body rolls over that
                    // edge.
                    if (rotateCheck == 2)
                    {
                        anim.applyRootMotion = false; //controlled by positioning rather than animation
                        // Rotating the edge-to-position vector onto the edge-to-projected vector
                        // turns the body over the edge.
                        edgeToProjected = projectedPoint - rotatePoint;

                        // Clamps the current position the same way so edgeToPosition runs from the
                        // edge out to the body; in the example rotatePoint is (16, 15.95, 3) and
                        // the vector is (1, 0, 0).
                        if (transform.position.x > 16)
                        {
                            rotatePoint.x = 16;
                        }
                        else if (transform.position.x < -16)
                        {
                            rotatePoint.x = -16;
                        }
                        else
                        {
                            rotatePoint.x = transform.position.x;
                        }


                        if (transform.position.y > 16)
                        {
                            rotatePoint.y = 16;
                        }
                        else if (transform.position.y < -16)
                        {
                            rotatePoint.y = -16;
                        }
                        else
                        {
                            rotatePoint.y = transform.position.y;
                        }

                        if (transform.position.z > 16)
                        {
                            rotatePoint.z = 16;
                        }
                        else if (transform.position.z < -16)
                        {
                            rotatePoint.z = -16;
                        }
                        else
                        {
                            rotatePoint.z = transform.position.z;
                        }

                        edgeToPosition = transform.position - rotatePoint;

                        // In the example this turns (1, 0, 0) onto (1, 0.07, 0) normalized, about
                        // 4 degrees, on top of the current rotation; the body then jumps to the
                        // predicted point and gravity follows the new up.
                        transform.rotation = Quaternion.FromToRotation(edgeToPosition.normalized, edgeToProjected.normalized) * transform.rotation;
                        transform.position = projectedPoint;
                        gravity = -transform.up;
                    }
                    else
                    {
                        anim.applyRootMotion = true;
                        //find how to line it with the floor
                        Physics.Raycast(transform.position, -transform.position.normalized, out surfaceHit,Mathf.Infinity);
                        transform.rotation = Quaternion.FromToRotation(transform.up, surfaceHit.normal) * transform.rotation;
                        gravity = -transform.up;
                    }
                }
                // Uses last frame's grounded value, which is refreshed just below; 49 × deltaTime
                // as a velocity change gives 49 units per second squared along gravity, and
                // nothing while gravity is zero during a gravity jump.
                if (!grounded)
                {
                    rb.AddForce(49f * gravity * Time.deltaTime, ForceMode.VelocityChange);
                }
                grounded = IsGrounded();

                // Past 56 on any axis the edge logic is dropped and IsGrounded uses
                // groundedDistance; this runs every frame, so it overrides what OnCollisionEnter
                // set.
                if (Mathf.Abs(transform.position.x) > 56 || Mathf.Abs(transform.position.y) > 56 || Mathf.Abs(transform.position.z) > 56)
                {
                    rotationalOther = false;
                }
                else
                {
                    rotationalOther = true;
                }
            }
        }
    }
    /// <summary>
    /// GetComponentsInChildren also returns the root's own colliders, so the last line settles the
    /// root BoxCollider as the opposite of input.
    /// </summary>
    public void FlickerColliders(bool input)
    {
        foreach (CapsuleCollider b in GetComponentsInChildren<CapsuleCollider>())
        {
            b.enabled = input;
        }
        foreach (BoxCollider c in GetComponentsInChildren<BoxCollider>())
        {
            c.enabled = input;
        }
        GetComponent<BoxCollider>().enabled = !input;
    }
    /// <summary>
    /// Controller mode keeps only the root BoxCollider on; ragdoll enables the capsules, leaves
    /// child boxes as they were, turns off the root box and points gravity at the current down.
    /// </summary>
    public void SwitchModes(CurrentMode input)
    {
        mode = input;
        if (mode == CurrentMode.controller)
        {
            foreach (CapsuleCollider b in GetComponentsInChildren<CapsuleCollider>())
            {
                b.enabled = false;
            }
            foreach (BoxCollider c in GetComponentsInChildren<BoxCollider>())
            {
                c.enabled = false;
            }
            GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            foreach (CapsuleCollider c in GetComponentsInChildren<CapsuleCollider>())
            {
                c.enabled = true;
            }
            gravity = -transform.up;
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Casts straight down from the pivot, using rotationGroundedDistance while rotationalOther is
    /// set and groundedDistance otherwise.
    /// </summary>
    public bool IsGrounded()
    {
        if (rotationalOther) {
            return Physics.Raycast(transform.position, -transform.up, rotationGroundedDistance);
        }
        return Physics.Raycast(transform.position, -transform.up, groundedDistance);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (jumping && collision.gameObject.GetComponents<Wall>().Length > 0 && collision.gameObject != floor)
        {
            // A Cube-tagged wall turns the edge logic on and any other wall turns it off, until
            // Update recomputes it from position.
            if(collision.gameObject.tag == "Cube")
            {
                rotationalOther = true;
            }
            else
            {
                rotationalOther = false;
            }
            rb.velocity = new Vector3(0, 0, 0);
            jumping = false;
            anim.SetBool("jumping", false);
            rb.angularVelocity = new Vector3(0, 0, 0);
            // The jump rotation is applied as a local rotation before the tilt to the surface
            // normal.
            transform.localRotation = jumpRotation;
            Physics.Raycast(transform.position + transform.up, -transform.up, out surfaceHit, float.PositiveInfinity);
            // The tilt turns about the right axis only, by the signed angle to the normal, so a
            // surface tilted sideways is not fully matched.
            transform.RotateAround(transform.position, transform.right, Vector3.SignedAngle(transform.up, surfaceHit.normal, transform.right));
            gravity = -transform.up;
            floor = collision.gameObject;
            anim.applyRootMotion = true;
            headRotation = head.transform.localRotation;
            targetRotationX *= jumpRotation;
            if (GetComponents<JumpFinding>().Length > 0)
            { 
                GetComponent<JumpFinding>().TurnOffJumping();
            }
        }
    }

    private void Jump()
    {
        if (Camera.main.cullingMask == -1025 && jumpMat.color != Color.red)
        {
            anim.SetBool("jumping", true);
        }
        else
        {
            //below is regular jump
            anim.SetBool("regularJump", true);
        }
    }

    /// <summary>
    /// Zeroes gravity and velocity, then fires one impulse along the camera's forward, scaled by
    /// the distance to the jump icon over 2.5; an icon 20 units away gives an impulse of 8.
    /// </summary>
    public void GravJump()
    {
        Physics.Raycast(cam.transform.position, cam.transform.forward, Mathf.Infinity, notJump);
        jumpRotation = Quaternion.LookRotation(jumpIcon.transform.forward, jumpIcon.transform.up);

        anim.applyRootMotion = false;
        jumping = true;
        gravity = new Vector3(0, 0, 0);
        rb.velocity = new Vector3(0, 0, 0);
        // Restarts the slerp timer; without this a later jump would begin at the capped 2 and snap
        // at once.
        currTime = 0;
        print(jumpIcon.transform.position);
        rb.AddForce((jumpIcon.transform.position - transform.position).magnitude * cam.transform.forward / 2.5f, ForceMode.Impulse);
    }

    /// <summary>
    /// Pushes against the gravity vector with an impulse of 9.8, then clears the flag Jump set.
    /// </summary>
    private void RegularJump()
    {
        rb.AddForce(-9.8f * gravity, ForceMode.Impulse);
        anim.SetBool("regularJump", false);
    }
}
