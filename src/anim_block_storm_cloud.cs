/*
 * Acts as a random block spawner. Each time a countdown runs out, there is a one-in-three chance
 * of asking the ANIM_Block_Storm_Creation component on blockMaker for a block. The countdown then
 * restarts at 3 or 4 seconds. The first countdown is a random whole 0 to 4 seconds, which staggers
 * several clouds that start together.
 */
using UnityEngine;
using System;

public class anim_block_storm_cloud : MonoBehaviour {
	public float timer;
	public GameObject blockMaker;
	private ANIM_Block_Storm_Creation creationScript;
	// Use this for initialization
	void Start () {
		creationScript = blockMaker.GetComponent<ANIM_Block_Storm_Creation> ();
		timer = UnityEngine.Random.Range (0, 5);
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0) {
			// The integer Range excludes its upper bound and gives 0–5, so 0 or 1 passes: two
			// chances in six.
			if (UnityEngine.Random.Range (0, 6) <= 1) {
				CreateBlock ();
			}
			// The integer overload gives 3 or 4, never 5.
			timer = UnityEngine.Random.Range (3, 5);
		}
	}

	private void CreateBlock(){
		creationScript.CreateBlock ();
	}
}
