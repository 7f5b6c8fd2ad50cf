using UnityEngine;

/// <summary>
/// Left click casts forward. If the hit belongs to a placeholder group, that group is detached to
/// the scene root.
/// </summary>
public class ANIM_rivet_parent_disconnect : MonoBehaviour
{
    private RaycastHit hit;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A click whose ray hits nothing does nothing.
        if (Input.GetKeyDown(KeyCode.Mouse0) && Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity))
        {
            print(hit.collider);
            print(hit.collider.gameObject);
            if(hit.collider.gameObject.GetComponentsInParent<ANIM_Parent_placeholder>().Length > 0)
            {
                hit.collider.gameObject.GetComponentInParent<ANIM_Parent_placeholder>().gameObject.transform.parent = null;
            }
        }
    }
}
