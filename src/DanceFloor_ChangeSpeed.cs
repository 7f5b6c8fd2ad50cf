/*
 * Copies an inspector-set speed into a static field at start, so every script reads one shared
 * value.
 */
using UnityEngine;

public class DanceFloor_ChangeSpeed : MonoBehaviour
{
    public float animSpeedValue;
    public static float animSpeed;

	// Use this for initialization
    void Start ()
    {
        animSpeed = animSpeedValue;
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
