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
		// Translate defaults to local space, so the object's own forward is Vector3.forward.
		if(onfire){
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
		}
	}
}
