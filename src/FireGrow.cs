/*
 * Grows an object from zero to full size over three seconds, clamping at scale 1, after zeroing
 * its local rotation at start. Growth continues after DestroyThis, and the object removes itself
 * one second after that call.
 */
using UnityEngine;

public class FireGrow : MonoBehaviour
{
    private float scale;
    private bool destroy;
    private float timer;

    // Use this for initialization
    void Start ()
    {
        scale = 0;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

    // Update is called once per frame
    void Update ()
    {
        scale += Time.deltaTime / 3f;

        if (scale > 1)
        {
            scale = 1;
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        if (destroy)
        {
            timer -= Time.deltaTime;

            if (timer <= 0f)
            {
                Destroy(this.gameObject);
            }
        }
	}

    public void DestroyThis()
    {
        destroy = true;
        // Calling this again restarts the one-second countdown.
        timer = 1f;
    }
}
