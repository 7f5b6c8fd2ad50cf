using UnityEngine;

public class anim_piranha_swim : MonoBehaviour {
	public GameObject point;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Orbits the point at 45 degrees per second about its reversed forward axis.
		transform.RotateAround (point.transform.position, -point.transform.forward, 45 * Time.deltaTime);
	}
}
