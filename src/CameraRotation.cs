/*
 * Keeps an accumulated camera pitch driven by vertical mouse movement, clamps it, and eases the
 * camera's local rotation toward it each frame unless a jump is in progress or camSwitch is set.
 * StartJumping freezes the easing. The RealignCamera overload that takes a target rotation
 * rebuilds the pitch from where the camera ended up and resumes the easing. The other overload
 * folds the camera's yaw into the stored body yaw and keeps only pitch on the camera.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour {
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
	bool jumping;

	public bool camSwitch;	//switch to only move camera with movemouse (for wheel changes)

	Quaternion camXsave;
	Quaternion camYsave;
	bool saved;

	int iterator;
	GameObject dummyObject;
	// Use this for initialization
	void Start () {
		iterator = 0;
		camRotationX = transform.localRotation;
		camRotationY = cam.transform.localRotation;
		lateral = true;
		saved = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Moving the mouse up by one axis unit tilts the pitch by -2 degrees, so pushing the mouse
		// up looks up.
		camRotationY *= Quaternion.Euler (2 * -Input.GetAxis ("Mouse Y"), 0, 0);
		// Euler x comes back as 0–360, so looking up appears as 280–360 and looking down as 0–70.
		// Values between 180 and 280 snap to -80, and values between 70 and 180 snap to 70.
		if (camRotationY.eulerAngles.x > 180 && camRotationY.eulerAngles.x < 280)
			camRotationY = Quaternion.Euler (-80, 0, 0);
		else if (camRotationY.eulerAngles.x < 180 && camRotationY.eulerAngles.x > 70)
			camRotationY = Quaternion.Euler (70, 0, 0);
		// Slerping by 10 × deltaTime each frame closes about a sixth of the gap per frame at 60
		// fps, rather than jumping to the target.
		if(!jumping && !camSwitch)
			cam.transform.localRotation = Quaternion.Slerp (cam.transform.localRotation, camRotationY,
				10f * Time.deltaTime);
	}

	public void setCamRotationX(Quaternion input){
		camRotationX = input;
	}
	public void StartJumping(){
		jumping = true;
	}

	public void RealignCamera(Quaternion targetRotation){
		//realigning only camera after jump 

		camRotationX = Quaternion.Euler (0, -cam.transform.localEulerAngles.z, 0);
		// Only the camera's current pitch is kept, so the easing in Update resumes from where the
		// camera actually is.
		camRotationY = Quaternion.Euler (cam.transform.localEulerAngles.x, 0, 0);
		// Overwrites the yaw computed above, so yaw ends at identity.
		camRotationX = Quaternion.Euler(Vector3.zero);
		jumping = false;
			
	}
	Quaternion rotationDifference(Quaternion startRotation, Quaternion endRotation){
		// Subtracts the Euler angles axis by axis and rebuilds a rotation from the differences.
		return Quaternion.Euler (endRotation.eulerAngles.x - startRotation.eulerAngles.x, endRotation.eulerAngles.y - startRotation.eulerAngles.y, endRotation.eulerAngles.z - startRotation.eulerAngles.z);
	}
	public void RealignCamera(float xOffset, float yOffset){
		//realign both when not jumping for both

		camRotationX = transform.localRotation;
		camRotationY = cam.transform.localRotation;

		// The camera's yaw is added onto the body's stored yaw before the two are separated again
		// below.
		camRotationX *= Quaternion.Euler(0, camRotationY.eulerAngles.y, 0);


		// Strips pitch and roll from the body rotation and yaw and roll from the camera rotation,
		// so each stored rotation holds a single axis.
		camRotationX = Quaternion.Euler (0, camRotationX.eulerAngles.y, 0);
		camRotationY = Quaternion.Euler (camRotationY.eulerAngles.x, 0, 0);
			
	}
	public void turnOffLeftRightRotation()
	{
		lateral = false;
	}


}
