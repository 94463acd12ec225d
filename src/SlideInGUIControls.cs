/*
 * Slides on-screen controls in from, and out to, the side chosen in the controls editor, at the
 * position and scale stored there. SlideIn records the rest position and base scale once, then
 * Update moves the object toward the rest position plus an offset. SlideOut sets that offset, and
 * when the object reaches it the object deactivates itself.
 */
using UnityEngine;

public class SlideInGUIControls : SlideInGUIItem {
	private Vector3 baseScale;

	public override void SlideIn() {
		// The rest position is captured only on the first SlideIn, so later changes to the editor
		// position are not picked up. Scale, though, is reapplied from ControlsEditor.scale on
		// each activation.
		if(!baseSet) {
			basePos = new Vector3(ControlsEditor.posX, ControlsEditor.posY,
			                      transform.position.z);
			baseScale = transform.localScale;
			baseSet = true;
		}
		if(gameObject.activeSelf == false) {
			gameObject.SetActive(true);
			// The controls start off-screen on the same side they later leave through. For the
			// left side this is basePos + left * slideDist.
			transform.position = basePos + (ControlsEditor.isOnLeft == 1 ? Vector3.left:Vector3.right) * slideDist;
			transform.localScale = new Vector3(baseScale.x * ControlsEditor.scale,
			                                   baseScale.y * ControlsEditor.scale,
			                                   baseScale.z * ControlsEditor.scale);
		}
		hideModifier = Vector3.zero;
	}
	
	public override void hide() {
		gameObject.SetActive(false);
	}
	
	
	public override void SlideOut() {
		hideModifier = (ControlsEditor.isOnLeft == 1 ? Vector3.left:Vector3.right) * slideDist;
	}
	
	protected override void Update() {
		if(GameData.gameState == GameState.PAUSED)
			return;
		Vector3 goal = basePos + hideModifier;
		if(transform.position != goal) {
			transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, goal.x, 
		                                                    slideSpeed * Time.deltaTime),
		                                   Mathf.MoveTowards(transform.position.y, goal.y, 
		                                                    slideSpeed * Time.deltaTime),
		                                   goal.z);
			if(transform.position == goal && hideModifier != Vector3.zero)
				hide();
		}
	}
}
