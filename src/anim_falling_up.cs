using UnityEngine;

public class anim_falling_up : MonoBehaviour {
	public Rigidbody rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		
		// Upward 9.8 force each physics step, so the push does not depend on the frame rate.
		rb.AddForce(new Vector3(0,9.8f,0));
		print(rb.velocity);
	}
}
