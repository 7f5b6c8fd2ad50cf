/*
 * While the flag is at home, spawns a ring every half second, half a unit above this object. Each
 * ring is parented here and tipped 90 degrees about the right axis. TakeFlag stops new rings.
 * Rings already spawned are left in place.
 */
using UnityEngine;

public class FlagLocation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		flagAtHome = true;
	}
	public GameObject ring;
	float timer;
	GameObject curRing;

	bool flagAtHome;
	// Update is called once per frame
	void Update () {
		if(flagAtHome){
			timer += Time.deltaTime;
			if(timer >= 0.5f){
				curRing = Instantiate (ring, transform.position + transform.up * 0.5f, transform.rotation, transform); 
				curRing.transform.RotateAround (curRing.transform.position, transform.right, 90);
				// Resetting to zero rather than subtracting 0.5 drops any overshoot, so rings come
				// at least half a second apart.
				timer = 0;
			}
		}
	}
	public void TakeFlag(){
		flagAtHome = false;
	}
}
