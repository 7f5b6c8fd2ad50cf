using UnityEngine;

public class GravJump : MonoBehaviour {
	public GameObject jumpIcon;
	Vector3 jumpPoint;
	bool jumping;
	Rigidbody rb;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		jumping = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(jumping){
			// Velocity equals the remaining offset, so speed falls off as the point nears and the
			// jump eases in rather than stopping.
			rb.velocity = jumpPoint - this.transform.position;
		}

		if(Input.GetKeyDown(KeyCode.Space)){
			// The target is captured once per press; moving the icon later has no effect.
			jumpPoint = jumpIcon.transform.position;
			jumping = true;
		}
	}
}
