/*
 * Bobs a character up and down on a sine wave around the local position captured in Start, and
 * stops the motion once the character dies.
 */
using UnityEngine;

public class HoveringCharacter:Character
{
	public float hoverSpeed = 1f;
	public float hoverMagnitude = 1f;
	
	private float hoverParam;
	private Vector3 basePos;
	private bool hovering = true;

	protected override void Start()
	{
		base.Start();
		
		hoverParam = 0.0f;
		// Each frame sets the position from basePos rather than adding to it, so the bobbing never
		// drifts.
		basePos = transform.localPosition;
	}
	
	protected override void Update()
	{
		if(GameData.gameState == GameState.PAUSED) { return; }
		
		base.Update();
		
		if (hovering) { 
			hoverParam += Time.deltaTime;
			// Wrapping at the sine's period keeps the float small over long sessions.
			hoverParam %= 2*Mathf.PI/hoverSpeed;
			transform.localPosition = basePos + Vector3.up*hoverMagnitude*Mathf.Sin(hoverParam * hoverSpeed);
		}
	}
	
	public override void Die(DeathState deathType)
	{
		base.Die(deathType);
		// Hovering stays off after death, which leaves the character at whatever height it had
		// reached.
		hovering = false;
		hoverParam = 0.0f;
	}
}
