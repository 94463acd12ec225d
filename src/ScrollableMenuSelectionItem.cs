/*
 * Converts menu navigation input into horizontal scrolling on this object's ScrollRect, and
 * destroys the object at Start if it has none.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollableMenuSelectionItem : MenuSelectionItem {
	private ScrollRect scrollRect;
	public float scrollScale = 1.0f;

	private void Start() {
		scrollRect = GetComponent<ScrollRect>();
		if(scrollRect == null)
			Destroy(gameObject);
	}

	public override bool ConsumeInput(Vector2 vec) {
		// Example: (3, 1) scrolls because 3 >= 2, while (1, 1) returns false and leaves the input
		// unconsumed.
		if(Mathf.Abs(vec.x) >= 2.0f * Mathf.Abs(vec.y)) { // Horizontal movement dominates
			PointerEventData ped = new PointerEventData(EventSystem.current);
			ped.scrollDelta = new Vector2(-vec.x * scrollScale, 0.0f);
			scrollRect.OnScroll(ped);
			return true;
		}
		return false;
	}
}
