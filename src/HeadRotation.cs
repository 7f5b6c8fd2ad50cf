/*
 * Each frame, eases this object's local rotation toward headRotationX and the head's toward
 * headRotationY. Both use Slerp with factor 10 × deltaTime; Slerp clamps that factor at 1, so
 * frames longer than 0.1 s snap straight to the target. Mouse Y movement keeps adding pitch to
 * headRotationY. setHeadRotationY replaces that pitch with an absolute angle, while
 * setHeadRotationX composes each call onto the stored rotation.
 */
using UnityEngine;

public class HeadRotation : MonoBehaviour {


    Quaternion headRotationY;
    Quaternion headRotationX;
    public GameObject head;
    public GameObject player;

    float headOrientation;
    bool jumped;

	// Use this for initialization
	void Start () {
        jumped = false;
        headRotationY = Quaternion.Euler(0, 0, 0); //initialising Empty quaternions
        headRotationX = Quaternion.Euler(0, 0, 0);
    }
	
	// Update is called once per frame
	void Update () { 

            // headRotationY holds a rotation about the local x axis; two degrees per unit of mouse
            // axis are accumulated.
            headRotationY *= Quaternion.Euler(2 * Input.GetAxis("Mouse Y"), 0, 0);

        transform.localRotation = Quaternion.Slerp(transform.localRotation, headRotationX, 10 * Time.deltaTime); //setting the  object's rotation quaternions  
        head.transform.localRotation = Quaternion.Slerp(head.transform.localRotation, headRotationY, 10 * Time.deltaTime);
    }


    public void setHeadRotationY(float angle)
    {
        headRotationY = Quaternion.Euler(angle, 0, 0);
    }

    public void setHeadRotationX(Quaternion angle)
    {
        // Multiplying rather than assigning makes successive calls add up.
        headRotationX = headRotationX * angle;
    }

}
