/*
 * Runs a cutscene paced by the right arrow key. A stage counter drives the player camera, this
 * viewer camera and a robot's Animator. Starting at stage 6, presses lead through 6, 7, 1, 2, 3,
 * 4, 5, 8 and 9, and 9 has no exit. Stages 1, 4, 7 and 9 spend their first second easing toward a
 * target and ignore the key until that second ends; the other stages wait only for the key.
 */
using UnityEngine;

public class JumpSceneChoreography : MonoBehaviour {

    /// <summary>
    /// Stages 1, 2, 4 and 5 use its TestAICameraSmooth component, and stages 6 and 8 switch its
    /// Camera component.
    /// </summary>
    public GameObject playerCamera;

    public Vector3 cameraTargetRotation;
    public Vector3 viewerCameraTargetRotation;
    public Vector3 viewerCameraTargetOffset;
    public Vector3 viewerCameraTargetPositionFinal;
    public Vector3 viewerCameraTargetRotationFinal;
    public GameObject finalPose;

    public GameObject robot;
    int stage;

    /// <summary>
    /// Seconds spent in the current easing stage. Entry resets it to zero, except for stage 7,
    /// which relies on the field's initial zero.
    /// </summary>
    float timer;

	// Use this for initialization
	void Start () {
        stage = 6;
	}
	
	// Update is called once per frame
	void Update () {

        switch (stage)
        {
            case (0):
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    stage++;
                    timer = 0;
                }
                break;

            case (1):
                // During this second a key press matches no branch and is ignored. Easing by 5 ×
                // deltaTime closes about 8% of the remaining angle per frame at 60 fps, leaving
                // roughly 0.5% after one second, so the target is nearly reached.
                if (timer <= 1f) { 
                    playerCamera.transform.rotation = Quaternion.Slerp(playerCamera.transform.rotation, Quaternion.Euler(cameraTargetRotation), Time.deltaTime * 5f);
                    playerCamera.GetComponent<TestAICameraSmooth>().RealignCamera(playerCamera.transform.localRotation);
                    timer += Time.deltaTime;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    playerCamera.GetComponent<TestAICameraSmooth>().SwitchMode();
                    robot.GetComponent<Animator>().SetBool("jumping", true);
                    stage++;
                }
                break;

            case (2):
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    playerCamera.GetComponent<TestAICameraSmooth>().SwitchMode();
                    robot.GetComponent<Animator>().SetFloat("MovementY", 1f);
                    stage++;
                }
                break;
            case (3):
                // Spins the robot 45 degrees per second about its own up axis, a full turn every
                // eight seconds, until the key is pressed.
                robot.transform.RotateAround(robot.transform.position, robot.transform.up, 45f * Time.deltaTime);
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    robot.GetComponent<Animator>().SetFloat("MovementY", 0f);
                    // The look target has x and y zero at the robot's own z, so the robot faces
                    // straight toward the world z axis.
                    robot.transform.LookAt(new Vector3(0f, 0f, robot.transform.position.z), robot.transform.up);
                    stage++;
                    timer = 0f;
                }
                break;
            case (4):
                if (timer <= 1f)
                {
                    // Negating the camera's position gives the direction to the world origin, so
                    // the camera turns toward it.
                    playerCamera.transform.rotation = Quaternion.Slerp(playerCamera.transform.rotation, Quaternion.LookRotation(-playerCamera.transform.position), Time.deltaTime * 5f);
                    playerCamera.GetComponent<TestAICameraSmooth>().RealignCamera(playerCamera.transform.localRotation);
                    timer += Time.deltaTime;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    robot.GetComponent<Animator>().SetBool("jumping", true);
                    stage++;
                }
                break;

            case (5):
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    playerCamera.GetComponent<TestAICameraSmooth>().RealignCamera(Quaternion.Euler(0,0,0));
                    robot.GetComponent<Animator>().SetFloat("MovementY", 1f);
                    // Skips stages 6 and 7, which belong only to the opening, and goes to the
                    // closing stages.
                    stage = 8;
                }
                break;

            case (6):
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    stage++;
                    playerCamera.GetComponent<Camera>().enabled = true;
                }
                break;
            case (7):
                if (timer <= 1f)
                {
                    // Easing Follow's offset together with this object's rotation swings the
                    // viewer camera around the target it follows.
                    GetComponent<Follow>().offset = Vector3.Lerp(GetComponent<Follow>().offset, viewerCameraTargetOffset, Time.deltaTime * 5f);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(viewerCameraTargetRotation), Time.deltaTime * 5f);
                    timer += Time.deltaTime;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    stage  = 1;
                    timer = 0;
                }
                break;
            case (8):
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    timer = 0f;
                    playerCamera.GetComponent<Camera>().enabled = false;
                    // Disabling Follow stops LateUpdate from overwriting the position, which stage
                    // 9 then eases directly.
                    GetComponent<Follow>().enabled = false;
                    finalPose.SetActive(true);
                    stage++;
                }
                break;
            case (9):
                // After this second, stage 9 does nothing on later frames.
                if (timer <= 1f)
                {
                    transform.position = Vector3.Lerp(transform.position, viewerCameraTargetPositionFinal, Time.deltaTime * 5f);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(viewerCameraTargetRotationFinal), Time.deltaTime * 5f);
                    timer += Time.deltaTime;
                }
                break;
        }

        
	}
}
