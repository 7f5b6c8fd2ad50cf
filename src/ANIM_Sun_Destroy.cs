using UnityEngine;

/// <summary>
/// A WreckingBall hit destroys the whole placeholder group and shows the text.
/// </summary>
public class ANIM_Sun_Destroy : MonoBehaviour
{
    public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "WreckingBall")
        {
            Destroy(GetComponentInParent<ANIM_Parent_placeholder>().gameObject);
            text.SetActive(true);
        }
    }
}
