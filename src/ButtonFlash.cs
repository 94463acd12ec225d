/*
 * Makes a UI Image blink between its starting colour and flashColor. Start records the starting
 * colour, OnEnable restarts the cycle, and StartFlashing and StopFlashing toggle it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFlash : MonoBehaviour
{
	public Color flashColor;
	private Color originalColor;
	private Image image;
	private float changeTime;
	/// <summary>
	/// Starts true, so the image blinks without a StartFlashing call.
	/// </summary>
	private bool isFlashing = true;
	private bool showingOriginalColor;
	public float flashOn = 0.16f;
	public float flashOff = 0.3f;

	void Start ()
	{
		image = GetComponent<Image>();
		originalColor = image.color;
	}

	public void StartFlashing ()
	{
		isFlashing = true;
	}

	public void StopFlashing ()
	{
		// Stopping leaves whichever colour is showing at that moment.
		isFlashing = false;
	}

	
	void Update ()
	{
		if (!isFlashing)
			return;

		// The original colour holds for flashOff, e.g. 0.3 s, and flashColor holds for flashOn,
		// e.g. 0.16 s.
		if ((showingOriginalColor && ((Time.time - changeTime) >= flashOff)) || (!showingOriginalColor && ((Time.time - changeTime) >= flashOn)))
		{
			if (showingOriginalColor)
			{
				image.color = flashColor;
				showingOriginalColor = false;
			}
			else
			{
				image.color = originalColor;
				showingOriginalColor = true;
			}
			changeTime = Time.time;
		}
	}

	void OnEnable ()
	{
		// The first switch to flashColor comes flashOff after each enable.
		showingOriginalColor = true;
		changeTime = Time.time;
	}
}
