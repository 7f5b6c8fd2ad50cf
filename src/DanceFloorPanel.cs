/*
 * Flashes a floor panel's emission through random colours, first after half a second and then
 * every quarter second. Pressing the right arrow key leaves the panel white with black emission
 * and disables the component, so Update stops running.
 */
using System.Collections.Generic;
using UnityEngine;

public class DanceFloorPanel : MonoBehaviour
{
    private float timer;
    public List<Color> possibleColors;
    private MeshRenderer rend;
    private int randomIndex;
    private Material defaultMaterial;

    // Use this for initialization
    void Start ()
    {
        rend = GetComponent<MeshRenderer>();
        defaultMaterial = rend.material;
        rend.material.color = Color.red;
        rend.material.SetColor("_EmissionColor", Color.white);
        timer = 0.5f;
    }

    // Update is called once per frame
    private void Update ()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f)
        {
            randomIndex = Random.Range(0, possibleColors.Count);
            rend.material.SetColor("_EmissionColor", possibleColors[randomIndex]);
            // Adding to the leftover timer, instead of resetting it, keeps the quarter-second
            // rhythm when a frame overshoots zero.
            timer += 0.25f;
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            rend.material.SetColor("_EmissionColor", Color.black);
            rend.material.color = Color.white;
            this.enabled = false;
        }
	}
}
