/*
 * Toggles an image between two colours every period seconds while flashing, and StopFlashing
 * restores the normal colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFlasher : MonoBehaviour {
	public Image img;
	public Color normalColor;
	public Color flashingColor;
	private float flashParam;
	private float flashPeriod = 1.0f;
	private bool isFlashing = false;

	public void StartFlashing(float period) {
		flashPeriod = period;
		flashParam = 0.0f;
		isFlashing = true;
	}

	public void StopFlashing() {
		flashPeriod = 0.0f;
		isFlashing = false;
		img.color = normalColor;
	}
	
	private void Update() {
		if(!isFlashing) return;
		flashParam += Time.deltaTime;
		// With a period of 0.5, each colour shows for just over half a second, so one full blink
		// takes about a second.
		if(flashParam > flashPeriod) {
			if(img.color == normalColor)
				img.color = flashingColor;
			else
				img.color = normalColor;
			flashParam = 0.0f;
		}
	}
}
