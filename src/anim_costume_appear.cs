using UnityEngine;
using System.Collections.Generic;

public class anim_costume_appear : MonoBehaviour {
	public List<GameObject> costumes;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Activates every listed costume on the "e" press; a null entry would throw.
		if (Input.GetKeyDown ("e")) {
			foreach (GameObject costume in costumes) {
				costume.SetActive (true);
			}
		}
	}
}
