/*
 * Draws a straight two-point line that fades to transparent and destroys itself after the given
 * duration.
 */
using UnityEngine;

//A ray
public class LineFader : MonoBehaviour
{
	private float fadeSpeed;
	private LineRenderer lineRenderer;
	private Color startColor;
	private Color endColor;

	public static void Create(Vector3 p0, Vector3 p1, float duration, Color startColor, Color endColor)
	{
		GameObject go = PrefabFactory.Instance.CreateLineFader();
		LineRenderer lr = go.GetComponent<LineRenderer>();

		lr.SetPosition(0, p0);
		lr.SetPosition(1, p1);

		LineFader lf = go.GetComponent<LineFader>();
		// The fade rate brings the more opaque end to zero alpha as the object is destroyed. For
		// example, alpha 0.8 over 0.4 seconds fades at 2 per second.
		lf.fadeSpeed = Mathf.Max(startColor.a,endColor.a) / duration;
		lf.lineRenderer = lr;
		lf.startColor = startColor;
		lf.endColor = endColor;

		lr.SetColors(lf.startColor,lf.endColor);

		Destroy(go,duration);
	}

	void Update()
	{
		if(GameData.gameState == GameState.PAUSED) { return; }

		startColor = new Color(startColor.r,startColor.g,startColor.b,startColor.a - Time.deltaTime * fadeSpeed);
		endColor = new Color(endColor.r,endColor.g,endColor.b,endColor.a - Time.deltaTime * fadeSpeed);
		lineRenderer.SetColors(startColor,endColor);
	}
}
