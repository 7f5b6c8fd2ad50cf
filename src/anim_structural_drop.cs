using UnityEngine;
using System.Collections.Generic;

public class anim_structural_drop : MonoBehaviour {
	public List<GameObject> hips;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Releasing all constraints lets each hip body fall freely under physics.
		if (Input.GetKeyDown ("e")) {
			foreach (GameObject hip in hips) {
				hip.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None; 
			}
		}
	}
}
