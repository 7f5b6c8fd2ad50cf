/*
 * Holds a glyph's half-width, which the layout scripts use to place and advance characters.
 */
using UnityEngine;

public class GlyphInfo : MonoBehaviour {

    public float radius;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
