/*
 * Moves the flag toward a target point each frame while it is not riveted. When a carrier is set,
 * that point is one unit behind and one unit below the carrier; otherwise it stays at the last
 * target, or at the start position. Any collision clears the carrier, leaving the flag at the last
 * target. RivetFlag stops all movement and makes the collider solid on layer 0.
 */
using UnityEngine;

public class FlagCube : MonoBehaviour {

	GameObject carrier;
	Vector3 targetPosition;
	Rigidbody rb;

	Vector3 distanceVector;
	BoxCollider collider;
	bool connected;
	// Use this for initialization
	void Start () {
		collider = GetComponent<BoxCollider> ();
		rb = GetComponent<Rigidbody> ();
		targetPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(carrier != null){
			// Recomputed every frame so the flag trails the carrier as it turns, using the
			// carrier's own forward and up.
			targetPosition = carrier.transform.position - carrier.transform.forward;
			targetPosition -= carrier.transform.up;
		}
		// Lerp at 10 × deltaTime closes part of the gap each frame, so the flag eases after the
		// target rather than snapping to it.
		if(!connected)
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 10);
	}

	public void GrabFlag(GameObject player){
		carrier = player;

	}
	public void RivetFlag(){
		connected = true;
		print("rivet");
		collider.isTrigger = false;
		gameObject.layer = 0;
	}

	void OnCollisionEnter(Collision collision){
		carrier = null;
	}
}
