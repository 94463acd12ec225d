/*
 * Moves this object along its own x axis in step with a scroll value, covering the distance
 * between the first and last list items, and can shift a scroll panel sideways from where it
 * started.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBox3D : MonoBehaviour {
	public Transform firstInList;
	public Transform lastInList;
	public RectTransform scrollPanel;
	Transform thisTransform;
	Vector3 initialPos;
	float fullDistance;
	Vector3 initialScrollPanelPos;
	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		initialPos = thisTransform.position;
		fullDistance = Vector3.Distance(lastInList.position, firstInList.position);
		initialScrollPanelPos = scrollPanel.position;
	}
	public void ResetScrollPos () {
	}
	public void ResetScrollPosOnCharacter () {
		CharacterType ctype = CharacterType.CLOWN;
		Vector3 onCharacterPos = new Vector3(initialScrollPanelPos.x-(scrollPanel.rect.width*(int)ctype/48), initialScrollPanelPos.y, initialScrollPanelPos.z);
		scrollPanel.position = onCharacterPos; 
	}
	public void Scrolled (Vector2 vec) {
		// A scroll x of 0.5 with a span of 10 puts the object 5 units back along its local x axis
		// from its starting position.
		thisTransform.position = initialPos + thisTransform.TransformVector(1,0,0) * -vec.x * fullDistance;
	}
}
