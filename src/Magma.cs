/*
 * Sets colliding players on fire by attaching a copy of the fire prefab at a fixed local pose. It
 * also sets the Animator's onfire flag and the running component's onfire field.
 */
using UnityEngine;

public class Magma : MonoBehaviour {

    public GameObject playerFireExemplar;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.GetComponents<Water>().Length > 0)
        {
            // Destroy(this) removes only this Magma component, not the object, and only at the end
            // of the frame, so the player check below still runs for this collision.
            Destroy(this);
        }

        if (collision.gameObject.tag == "Player")
        {
            GameObject fire = Instantiate(playerFireExemplar);
            // Parenting the fire to the player makes it move with them; local scale, rotation and
            // position are then set relative to the player.
            fire.transform.parent = collision.gameObject.transform;
            fire.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            fire.transform.localRotation = Quaternion.Euler(Vector3.zero);
            fire.transform.localPosition = new Vector3(0, 3.15f, -0.22f);
            collision.gameObject.GetComponent<Animator>().SetBool("onfire", true);
            collision.gameObject.GetComponent<running>().onfire = true;
        }

    }
    
}
