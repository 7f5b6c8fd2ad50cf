/*
 * Smooths the camera toward target rotations each frame: camRotationY for the camera and
 * camRotationX for this body. Mouse Y adds pitch to the camera target, and the N key steps through
 * LookAtList, aiming the camera at each entry in world space. RealignCamera, setCamRotationX and
 * StartJumping let other code reset the targets or pause the local smoothing during a jump.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollCamera : MonoBehaviour {
	Quaternion camRotationX;
	Quaternion camRotationY;
	public GameObject cam;
	float testAngle;
	Vector3 testVector;
	public GameObject neck;
	bool lateral;
	public GameObject headGyro;
	public GameObject head;
	Quaternion saveRotation;
	Quaternion globalCamRotation;
	bool jumping = false;
	public bool camSwitch = false;
	Quaternion camXsave;
	Quaternion camYsave;
	public List<GameObject> LookAtList;
	bool saved = false;
	int iterator = 0;
	Vector3 cube3Position;

	public GameObject cube3;
	private GameObject dummyObject;
	private GameObject lookAtObject;

	// Use this for initialization
	void Start () {
		iterator = 0;
		
		camRotationX = transform.localRotation;
		camRotationY = cam.transform.localRotation;

		lateral = true;
		saved = false;

		// Reads entry 5, so LookAtList needs at least six entries or Start throws.
		cube3Position = LookAtList[5].transform.position;
		// -1 means no look-at target is selected; the first N press moves to entry 0.
		iterator = -1;

	}

	// Update is called once per frame
	void Update () {
		// N advances one entry and stops at the last one; the first press also stores the current
		// targets and sets saved.
		if(Input.GetKeyDown(KeyCode.N) && iterator < LookAtList.Count - 1){
			iterator++;
			lookAtObject = LookAtList[iterator];
			
			camRotationY = Quaternion.LookRotation((lookAtObject.transform.position - transform.position).normalized);
			if(saved == false){
				camXsave = camRotationX;
				camYsave = camRotationY;
				saved = true;
			}
			
			
      	}
       
		// At 0, the mouse still pitches the target aimed by the N press; from 1 on, the camera
		// re-aims at the selected object every frame.
		if (iterator == 0 || iterator == -1) {
			camRotationY *= Quaternion.Euler(2f * -Input.GetAxis("Mouse Y"), 0, 0);
		} else {
			camRotationY = Quaternion.LookRotation((lookAtObject.transform.position - transform.position).normalized);
		}
			// Once saved is set (nothing in this class clears it), the camera slerps in world
			// space and the body target is no longer applied. Otherwise both slerp locally unless
			// jumping or camSwitch is set. A factor of 10 × deltaTime closes about a sixth of the
			// gap per frame at 60 fps.
			if(saved == true){
				cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, camRotationY, 10f * Time.deltaTime);
			}else if (!jumping && !camSwitch) {

				cam.transform.localRotation = Quaternion.Slerp(cam.transform.localRotation, camRotationY, 10f * Time.deltaTime);
				transform.localRotation = Quaternion.Slerp(transform.localRotation, camRotationX, 10f * Time.deltaTime);	
			}
	}

	public void setCamRotationX(Quaternion input){
		camRotationX = input;
	}

	public void StartJumping(){
		jumping = true;
	}

	/// <summary>
	/// Keeps only the camera's current pitch, resets the body target to identity and ends jumping.
	/// </summary>
	public void RealignCamera(Quaternion targetRotation){
		camRotationY = Quaternion.Euler(cam.transform.localEulerAngles.x, 0, 0);
		camRotationX = Quaternion.Euler(Vector3.zero);
        jumping = false;
	}

	Quaternion rotationDifference(Quaternion startRotation, Quaternion endRotation){
		return Quaternion.Euler(endRotation.eulerAngles.x - startRotation.eulerAngles.x,
			endRotation.eulerAngles.y - startRotation.eulerAngles.y,
			endRotation.eulerAngles.z - startRotation.eulerAngles.z);
	}

	/// <summary>
	/// Moves the camera's yaw into the body target and leaves the camera target with pitch only.
	/// For a yaw-only body at 30 and a camera at yaw 20, pitch 10, the body target becomes yaw 50
	/// and the camera target pitch 10.
	/// </summary>
	public void RealignCamera(float xOffset, float yOffset){

		camRotationX = transform.localRotation;
		camRotationY = cam.transform.localRotation;
		camRotationX *= Quaternion.Euler(0, camRotationY.eulerAngles.y, 0);
		camRotationX = Quaternion.Euler(0, camRotationX.eulerAngles.y, 0);
		camRotationY = Quaternion.Euler(camRotationY.eulerAngles.x,0 , 0);
	}

	public void turnOffLeftRightRotation(){
		lateral = false;
	}
}
