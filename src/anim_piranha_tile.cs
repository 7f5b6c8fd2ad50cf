using UnityEngine;

public class anim_piranha_tile : MonoBehaviour {
	public GameObject piranhaExemplar;
	public GameObject dummyPiranha;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Spawns a frozen, hidden copy at this tile and rivets to it in place of the tile itself.
	/// </summary>
	public void AttachRivet(GameObject rivet, GameObject player){
		dummyPiranha = Instantiate (piranhaExemplar);
		dummyPiranha.transform.position = transform.position;
		// The rivet point sits 0.19 up and 0.096 forward of the copy's origin.
		dummyPiranha.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		rivet.GetComponent<MeshRenderer> ().enabled = false;
		dummyPiranha.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = false;
		rivet.GetComponent<Projectile> ().AttachRivet (dummyPiranha, dummyPiranha.transform.position + dummyPiranha.transform.up * .19f + dummyPiranha.transform.forward * .096f, dummyPiranha.transform.up, player);
	}

	public void LaunchPiranha(){
		// Releases the copy, unfrozen and shown, as a completed rivet pair does.
		dummyPiranha.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		dummyPiranha.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = true;
	}
}
