using UnityEngine;

/// <summary>
/// Turns every frame to face the player.
/// </summary>
public class ANIM_CamLook : MonoBehaviour
{
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.LookRotation((player.transform.position - transform.position).normalized);
    }
}
