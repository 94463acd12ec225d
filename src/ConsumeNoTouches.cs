/*
 * Makes this UI element ignore every canvas raycast, so touches pass through it.
 */
using UnityEngine;

public class ConsumeNoTouches :MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
		return false;
	}
}
