/*
 * Applies a custom gravity to this object's Rigidbody each physics step, chosen by the current
 * map. On the cube map, the pull goes toward the nearest point of a 32-unit cube centred on the
 * origin; past 56 units on any axis, it becomes an outward push along one axis. The solar-system
 * map applies no force here. On that map, touching the planet in currentPlanet parents this object
 * to that planet. SetMap switches the behaviour, and Start gathers every object tagged Planet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

public class ArtificialGravity : MonoBehaviour {
	private Rigidbody rb;
	public Vector3 gravity;
	private Vector3 targetPoint;
	public bool gravityOn;
	private float dummyFloat;

	public playerMovementt.Map currentMap;
	public List<GameObject> planets;
	public GameObject currentPlanet;
	RaycastHit planetGravityHit;
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody> ();
		gravityOn = true;

		planets = new List<GameObject> ();

		foreach(GameObject planet in GameObject.FindGameObjectsWithTag("Planet")){
			planets.Add (planet);
		}

	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		switch (currentMap) {
		case playerMovementt.Map.cube:
			gravity = Vector3.zero;
			targetPoint = Vector3.zero;

			// Both cases start from zeroed gravity and targetPoint, so a component left over from
			// the previous step cannot remain.
			if (Mathf.Abs (transform.position.x) > 56f || Mathf.Abs (transform.position.y) > 56f || Mathf.Abs (transform.position.z) > 56f) {
				if (Mathf.Abs (transform.position.x) > 56f) {
					gravity.x = 1f * SignCalc (transform.position.x);
				}
				if (Mathf.Abs (transform.position.y) > 56f) {
					gravity.y = 1f * SignCalc (transform.position.y);
				}
				if (Mathf.Abs (transform.position.z) > 56f) {
					gravity.z = 1f * SignCalc (transform.position.z);
				}


				// When more than one axis is past 56, only the axis with the largest magnitude is
				// kept. For example, position (60, 70, 65) first gives (1,1,1), then the
				// y-versus-x test clears x and the y-versus-z test clears z, which leaves (0,1,0).
				if (gravity.x != 0) {

					if (gravity.y != 0) {

						if (Mathf.Abs (transform.position.y) > Mathf.Abs (transform.position.x)) {
							gravity.x = 0;

						} else {
							gravity.y = 0;
						}
					} else {
						gravity.y = 0;

					}
					if (gravity.z != 0) {
						if (Mathf.Abs (transform.position.z) > Mathf.Abs (transform.position.x)) {
							gravity.x = 0;
						} else {
							gravity.z = 0;
						}
					} else {
						gravity.z = 0;
					}
				} 
				if (gravity.y != 0) {
					if (gravity.z != 0) {
						if (Mathf.Abs (transform.position.z) > Mathf.Abs (transform.position.y)) {
							gravity.y = 0;
						} else {
							gravity.z = 0;
						}
					} else {
						gravity.z = 0;
					}
				}
			} else {
				// Each coordinate beyond ±16 is clamped to the cube face at ±16, and the others
				// keep the object's own coordinate, which gives the nearest point on the cube.
				if (Mathf.Abs (transform.position.x) > 16f) {
					targetPoint.x = 16f * SignCalc (transform.position.x);

				}
				if (Mathf.Abs (transform.position.y) > 16f) {
					targetPoint.y = 16f * SignCalc (transform.position.y);

				}
				if (Mathf.Abs (transform.position.z) > 16f) {
					targetPoint.z = 16f * SignCalc (transform.position.z);

				}

				// A zero here means the axis was not clamped, so the object's own coordinate is
				// used. At (20, 3, -5) the target is (16, 3, -5), and gravity points along -x.
				if (targetPoint.x == 0) {
					targetPoint.x = transform.position.x;
				}
				if (targetPoint.y == 0) {
					targetPoint.y = transform.position.y;
				}
				if (targetPoint.z == 0) {
					targetPoint.z = transform.position.z;
				}
				// Inside the cube every target component equals the position, so the difference is
				// zero and normalized yields a zero vector with no pull.
				gravity = (targetPoint - transform.position).normalized;

			}


			if (gravityOn) {

				// With gravity at unit length, this is an acceleration of 5 × 9.8 = 49,
				// independent of mass.
				rb.AddForce (gravity * 5 * 9.8f, ForceMode.Acceleration);

			}

			break;
		case playerMovementt.Map.solar_system:


			break;
		}

	}
	public void SetMap(playerMovementt.Map input){
		currentMap = input;
	}

	/// <summary>
	/// Returns +1 or -1. Callers only pass coordinates already beyond ±16 or ±56, so the divisor is
	/// never zero.
	/// </summary>
	private float SignCalc(float input){
		return Mathf.Abs(input) / input;
	}

	void OnCollisionEnter(Collision collision){
		// Parenting to the planet makes this object follow the planet's transform from then on.
		if (currentMap == playerMovementt.Map.solar_system && collision.gameObject == currentPlanet) {
			
			transform.SetParent (currentPlanet.transform);

		}
	}

}
