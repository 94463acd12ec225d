using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen image (the title picture) that shows at once and fades out over fadeTime.
/// </summary>
public class FadeUIImage : MonoBehaviour {
	public float fadeTime = 1.5f;

	private Image image;
	private bool fading;

	public void EnableImage() {
		gameObject.SetActive(true);
		image = GetComponent<Image>();
		Color c = image.color;
		image.color = new Color(c.r, c.g, c.b, 1f);
		fading = true;
	}

	void Update() {
		if (!fading) {
			return;
		}
		Color c = image.color;
		float alpha = c.a - Time.deltaTime / fadeTime;
		image.color = new Color(c.r, c.g, c.b, Mathf.Max(alpha, 0f));
		if (alpha <= 0f) {
			fading = false;
			gameObject.SetActive(false);
		}
	}
}
