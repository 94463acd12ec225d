using UnityEngine;
using UnityEngine.UI;

public class ButtonFlash : MonoBehaviour
{
	public Color flashColor;
	private Color originalColor;
	private Image image;
	private float changeTime;
	private bool isFlashing = true;
	private bool isColor1;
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
		isFlashing = false;
	}

	
	void Update ()
	{
		if (!isFlashing)
			return;

		// isColor1 means the original colour is showing. It holds for flashOff, e.g. 0.3 s, and
		// flashColor holds for flashOn, e.g. 0.16 s.
		if ((isColor1 && ((Time.time - changeTime) >= flashOff)) || (!isColor1 && ((Time.time - changeTime) >= flashOn)))
		{
			if (isColor1)
			{
				image.color = flashColor;
				isColor1 = false;
			}
			else
			{
				image.color = originalColor;
				isColor1 = true;
			}
			changeTime = Time.time;
		}
	}

	void OnEnable ()
	{
		// Each enable starts on the original colour with a fresh timer.
		isColor1 = true;
		changeTime = Time.time;
	}
}
