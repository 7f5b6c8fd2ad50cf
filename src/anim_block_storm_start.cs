using UnityEngine;

public class anim_block_storm_start : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns on the cloud script on this object once "e" is pressed.
		if (Input.GetKeyDown ("e")) {
			GetComponent<anim_block_storm_cloud> ().enabled = true;
		}
	}
}
