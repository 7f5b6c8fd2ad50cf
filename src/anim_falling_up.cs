using UnityEngine;

public class anim_falling_up : MonoBehaviour {
	public Rigidbody rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Upward 9.8 force each frame, so the push depends on frame rate rather than physics
		// steps.
		rb.AddForce(new Vector3(0,9.8f,0));
		print(rb.velocity);
	}
}
