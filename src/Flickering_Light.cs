/*
 * Sets a light's intensity to three times the mean of the last 40 random samples. The level
 * therefore wavers smoothly and stays between 0 and 3.
 */
using UnityEngine;

public class Flickering_Light : MonoBehaviour {

	public Light flickerLight;
	public float flickerSpeed = 60;
	
	float[] smoothing = new float[40];
	
	void Start(){
		for (int i=0; i<smoothing.Length; i++) {
			smoothing[i] = 0;
		}
	}
	
	void Update () {

		float flicker = 0;
		
		// Shifts each sample one slot toward the front while summing it. The newest value then
		// fills the last slot.
		for (int i=1; i < smoothing.Length; i++) {
			smoothing[i-1] = smoothing[i];
			flicker += smoothing[i-1];
		}
		smoothing[smoothing.Length-1] = Random.value;
		flicker += smoothing[smoothing.Length-1];
		
		flickerLight.intensity = 3 * (flicker/smoothing.Length);
	
	}
}
