using UnityEngine;

/// <summary>
/// Right arrow hides the floor panel and throws the pot forward. Any trigger entry brings the panel
/// back.
/// </summary>
public class ANIM_potLaunch : MonoBehaviour
{
    public GameObject floorPanel;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            floorPanel.SetActive(false);
            rb.constraints = RigidbodyConstraints.None;
            // Constraints are lifted first, so the impulse can move the body.
            rb.AddForce(transform.forward * 12, ForceMode.Impulse);
        }
    }

    public void OnTriggerEnter()
    {
        floorPanel.SetActive(true);
    }
}
