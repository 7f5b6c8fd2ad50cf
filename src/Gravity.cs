/*
 * Each physics step, when on and mobile are set and attractedTo exists, pulls the Rigidbody toward
 * attractedTo. The pull is a fixed acceleration of 150 whose direction is recomputed every step.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {
	public GameObject attractedTo;
	public Vector3 direction;
	Rigidbody rb;
	public bool on;
	public bool mobile;
	playerMovementt player;
	Vector3 storeVelocity;
	Vector3 storeAngularVelocity;

	public bool playerConnected;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		if(attractedTo != null && mobile && on){
			direction = attractedTo.transform.position - transform.position;
			// Normalizing makes the pull the same strength at any distance. Only the direction
			// follows the target.
			rb.AddForce (direction.normalized * 150, ForceMode.Acceleration);
		}
	}
}
