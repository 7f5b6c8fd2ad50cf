using UnityEngine;

public class running : MonoBehaviour {

	public float speed;
	public bool onfire;
	// Use this for initialization
	void Start () {
		onfire = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Translate defaults to local space, so passing transform.forward turns the move direction
		// twice when the object is rotated.
		if(onfire){
			transform.Translate (transform.forward * Time.deltaTime * speed);
		}
	}
}
