/*
 * Places the object at the target's position plus a fixed offset. LateUpdate runs after the
 * frame's Update calls, so the target's movement for this frame is already applied.
 */
using UnityEngine;

public class Follow : MonoBehaviour {
    
    public GameObject target;
    public Vector3 offset;

	void Start () {
	
	}
	
	void Update () {
	}

    void LateUpdate()
    {
        transform.position = target.transform.position + offset;
    }
}
