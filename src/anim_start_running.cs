using UnityEngine;

public class anim_start_running : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Sets the Animator's "running" bool on the "e" press; it is never cleared here.
		if (Input.GetKeyDown ("e")) {
			GetComponent<Animator> ().SetBool ("running", true);
		}
	}
}
