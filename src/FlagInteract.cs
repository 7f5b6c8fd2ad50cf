/*
 * Tracks the flag whose trigger this object is inside, showing the flagGrab prompt while in range.
 * Pressing E while not paused makes the flag's child FlagCube follow this object and marks the
 * flag as taken at its FlagLocation. Leaving the trigger hides the prompt and forgets the flag.
 */
using UnityEngine;

public class FlagInteract : MonoBehaviour {
	public GameObject flagGrab;
	GameObject flag;
	bool paused;
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("e") && !paused){ //activation

			// The flag is only set while inside a Flag trigger, so E does nothing out of range.
			if(flag != null){
			flag.GetComponentInChildren<FlagCube>().GrabFlag(gameObject);
			flag.GetComponent<FlagLocation>().TakeFlag ();
		}
		}
	}
	void OnTriggerEnter(Collider collision){

if(collision.gameObject.tag == "Flag"){
			flagGrab.SetActive (true);
			flag = collision.gameObject;

		}

	}
	void OnTriggerExit(Collider collision){

		if(collision.gameObject.tag == "Flag"){
			flagGrab.SetActive (false);
			flag = null;

		}

	}

    public void Pause(bool input)
    {
        paused = input;
    }

}
