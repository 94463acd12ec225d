/*
 * Draws a jagged bolt between two points as a twelve-point line. The inner points are jittered
 * sideways when the bolt is created and again every perturbPeriod. The whole line fades to
 * transparent over its lifetime, and then the object is destroyed.
 */
using System;
using UnityEngine;

public class LightningEffect : MonoBehaviour
{
	private const int numPositions = 12;

	private float fadeSpeed;
	private LineRenderer lineRenderer;
	private Color startColor;
	private Color endColor;

	public float perturbPeriod;
	public float perturbAmount;
	private float nextPerturb;

	private Vector3[] positions = new Vector3[numPositions];

	public static void Create(Vector3 p0, Vector3 p1, float duration, Color startColor, Color endColor)
	{
		GameObject go = PrefabFactory.Instance.CreateLightningEffect();
		LineRenderer lr = go.GetComponent<LineRenderer>();
		LightningEffect lf = go.GetComponent<LightningEffect>();

		for (int i=0; i<numPositions; i++) {
			Vector3 position;

			if (i==0) {
				position = p0;
			} else if (i==numPositions-1) {
				position = p1;
			} else {
				// Inner points sit at i/12 of the way along the line plus a random offset on x and
				// z only, so the bolt keeps its height.
				position = Vector3.Lerp(p0,p1,i/((float)numPositions)) + 
					new Vector3(UnityEngine.Random.Range(-lf.perturbAmount,lf.perturbAmount),
						            0,
					            UnityEngine.Random.Range(-lf.perturbAmount,lf.perturbAmount));
			}

			lr.SetPosition(i,position);
			lf.positions[i] = position;
		}

		// Alpha drops at a rate that brings the more opaque end to zero when Destroy fires. For
		// example, alpha 1 over 0.5 seconds fades at 2 per second.
		lf.fadeSpeed = Mathf.Max(startColor.a,endColor.a) / duration;
		lf.lineRenderer = lr;
		lf.startColor = startColor;
		lf.endColor = endColor;

		lr.SetColors(lf.startColor,lf.endColor);

		Destroy(go,duration);
		lf.nextPerturb = Time.time + lf.perturbPeriod;
	}

	void Update()
	{
		if(GameData.gameState == GameState.PAUSED) { return; }

		startColor = new Color(startColor.r,startColor.g,startColor.b,startColor.a - Time.deltaTime * fadeSpeed);
		endColor = new Color(endColor.r,endColor.g,endColor.b,endColor.a - Time.deltaTime * fadeSpeed);
		lineRenderer.SetColors(startColor,endColor);

		if (Time.time > nextPerturb) {
			for (int i=1; i<numPositions-1; i++) {
				// Offsets add to the current positions, so the inner points wander further from
				// the straight line with each perturb. The two end points never move.
				positions[i] += new Vector3(UnityEngine.Random.Range(-perturbAmount,perturbAmount),
				                            0,
				                            UnityEngine.Random.Range(-perturbAmount,perturbAmount));
				lineRenderer.SetPosition(i,positions[i]);
			}

			nextPerturb = Time.time + perturbPeriod;
		}
	}
}
