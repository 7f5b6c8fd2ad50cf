/*
 * Keeps this marker facing the main camera each frame. It rests at its parent's origin, raised
 * along the camera's up, and its scale grows with camera distance so it keeps a steady on-screen
 * size. FindCameraMain re-reads Camera.main, so the marker can follow a camera switch.
 */
using UnityEngine;

public class Flag_Face_Indicator : MonoBehaviour {

	public GameObject camera;

	float scaleRatio;

	public float scalar;
	// Use this for initialization
	void Start () {
		camera = Camera.main.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt (camera.transform.position, camera.transform.up);
		// Resetting the local position first keeps the world-space lift below from adding up frame
		// after frame.
		transform.localPosition = Vector3.zero;
		// After LookAt the forward points at the camera, and a half turn about up points it away.
		transform.RotateAround (transform.position, transform.up, 180);
		scaleRatio = (transform.position - camera.transform.position).magnitude;
		// The scale equals distance divided by scalar, so scalar must be nonzero. For example,
		// distance 20 with scalar 10 gives scale 2 and a lift of 5.5.
		scaleRatio /= scalar;
		transform.Translate (camera.transform.up * (scaleRatio * 2.75f), Space.World);
		transform.localScale = new Vector3 (scaleRatio, scaleRatio, scaleRatio);
	}

	public void FindCameraMain(){
		camera = Camera.main.gameObject;
	}
}
