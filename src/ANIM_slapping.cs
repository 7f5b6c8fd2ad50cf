using UnityEngine;

/// <summary>
/// A press while slapping is already set also triggers the second slap.
/// </summary>
public class ANIM_slapping : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (GetComponent<Animator>().GetBool("slapping"))
            {
                GetComponent<Animator>().SetBool("slapping2", true);

            }

            GetComponent<Animator>().SetBool("slapping", true);
        }
    }
}
