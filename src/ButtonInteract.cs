using UnityEngine;
using UnityEngine.UI;

public class ButtonInteract : MonoBehaviour {
	RaycastHit buttonFind;

	public Camera cam;
	public GameObject spawner;
	public GameObject toy;
	public Text interact;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown("q")){
			// Each "q" press spawns another toy at the spawner with no rotation.
			Instantiate(toy, spawner.transform.position, Quaternion.identity);
		}
	}
}
