using UnityEngine;
using InControl;

/// <summary>
/// The pad's buttons screen that GamePadButtonsScreen shows: the next pad press closes it and marks
/// it seen, so later starts skip it.
/// </summary>
public class GamePadButtons : MonoBehaviour {
	void Update () {
		InputDevice device = InputManager.ActiveDevice;
		if(device.AnyButton.WasPressed || device.LeftStick.WasPressed || device.RightStick.WasPressed || device.DPad.WasPressed) {
			PlayerPrefs.SetInt("seenButtonControls", 1);
			gameObject.SetActive(false);
		}
	}
}
