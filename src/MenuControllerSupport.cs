/*
 * Drives menu selection from an InControl gamepad. Each frame it sends submit events for the
 * confirm and back buttons, then turns the stick or D-pad direction into a move of the highlight.
 * A move first tries the selected item's hint list for that direction, then the nearest active
 * item within 30 degrees. isPressed lets a held direction move only once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using InControl;

public class MenuControllerSupport : MonoBehaviour {
	const float maxAngleDiff = 30f;
	const float inputThreshold = 0.1f;

	public MenuSelectionItem[] menuItems;
	public MenuSelectionItem backButton;
	MenuSelectionItem selectedMenuItem;

	private bool isPressed = false;

	/// <summary>
	/// Every item starts unhighlighted. The first item is preselected only when a controller is
	/// attached.
	/// </summary>
	void OnEnable() {
		for(int i = 0; i < menuItems.Length; ++i) {
			menuItems[i].UnHighlight();
		}
		if(InputManager.ActiveDevice.IsAttached && menuItems.Length > 0) {
			selectedMenuItem = menuItems[0];
			selectedMenuItem.Highlight();
		}
	}

	void ProcessControllerInput() {
		InputDevice device = InputManager.ActiveDevice;

		if(device.Action1.WasPressed) {
			if(selectedMenuItem != null) {
                var pointer = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(selectedMenuItem.gameObject, pointer, ExecuteEvents.submitHandler);
				// After submit, focus moves to the item's counterpart if one is set.
				if(selectedMenuItem.counterpart != null) {
					selectedMenuItem = selectedMenuItem.counterpart;
					selectedMenuItem.Highlight();
				}
			}
		}
		else if(device.Action2.WasPressed) {
			if(backButton != null) {
                var pointer = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(backButton.gameObject, pointer, ExecuteEvents.submitHandler);
			}
		}

		// Both sticks add together and the D-pad counts half, so a D-pad press alone gives 0.5 on
		// its axis, still above inputThreshold.
		Vector2 deviceVector = device.LeftStick.Vector + device.RightStick.Vector + device.DPad.Vector*0.5f;

		// Inside the dead zone the latch resets, so the next push moves again.
		if(Mathf.Abs(deviceVector.x) < inputThreshold && Mathf.Abs(deviceVector.y) < inputThreshold) {
			if(deviceVector.magnitude != 0) {
				Debug.Log(deviceVector.x + ", " + deviceVector.y);
			}
			isPressed = false;
			return;
		}

		// The selected item may use the direction itself, in which case navigation is skipped.
		if(selectedMenuItem != null && selectedMenuItem.ConsumeInput(deviceVector)) {
			return;
		}
		
		if(device.LeftStick.WasReleased || device.RightStick.WasReleased || device.DPad.WasReleased) {
			isPressed = false;
		}
		
		if(isPressed) {
			return;
		}

		Interact(deviceVector);
	
		isPressed = true;
	}

	private void Interact(Vector2 dir) {
		if(menuItems.Length == 0) {
			return;
		}
		
		if(selectedMenuItem == null) {
			selectedMenuItem = menuItems[0];
		}
		else {

			MenuSelectionItem preferredItem = null;
			List<MenuSelectionItem> hints;
			// The larger axis picks the hint list. For example, dir (0.3, -0.5) is mostly vertical
			// and negative, so bottomHints is used.
			if(Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
				if(dir.x < 0) {
					hints = selectedMenuItem.leftHints;
				}
				else {
					hints = selectedMenuItem.rightHints;
				}
			}
			else {
				if(dir.y < 0) {
					hints = selectedMenuItem.bottomHints;
				}
				else {
					hints = selectedMenuItem.topHints;
				}
			}

			if(hints != null) {
				foreach(MenuSelectionItem m in hints) {
					if(m.gameObject.activeSelf && m.enabled) {
						preferredItem = m;
						break;
					}
				}
			}

			MenuSelectionItem closestItem = null;
			if(preferredItem != null) {
				closestItem = preferredItem;
			}
			else {
				Vector2 selectedMenuItemPosition = selectedMenuItem.transform.position;

				// A candidate must lie within maxAngleDiff of the direction and closer than 1000
				// units. The nearest one wins, and if there is none the selection stays.
				float closestMagnitude = 1000f;
				for(int i = 0; i < menuItems.Length; ++i) {
					if(menuItems[i] == selectedMenuItem || !menuItems[i].gameObject.activeSelf || !menuItems[i].enabled) {
						continue;
					}
				
					Vector2 diff = new Vector2(menuItems[i].transform.position.x, menuItems[i].transform.position.y)- selectedMenuItemPosition;
				
					float angle = Mathf.Abs(Vector2.Angle(dir, diff));
					if(angle < maxAngleDiff && diff.magnitude < closestMagnitude) {
						closestItem = menuItems[i];
						closestMagnitude = diff.magnitude;
					}
				}
			}

			if(closestItem != null) {
				selectedMenuItem = closestItem;
			}
		}

		for(int i = 0; i < menuItems.Length; ++i) {
			if(menuItems[i] == selectedMenuItem) {
				menuItems[i].Highlight();
			}
			else {
				menuItems[i].UnHighlight();
			}
		}
	}

	void Update() {
		ProcessControllerInput();
	}
}
