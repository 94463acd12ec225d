using UnityEngine;
using InControl;

public class GamePadButtonsScreen : MonoBehaviour {

    public GameObject gamePadButtonsObj;

	// Update is called once per frame
	void Update () {
        // Once the controls were seen in an earlier session, this screen removes itself before
        // showing anything.
        if(PlayerPrefs.HasKey("seenButtonControls")) {
            Destroy(gameObject);
            return;
        }

        // On any button press, transition to buttons screen
        if(InputManager.ActiveDevice.AnyButton.WasPressed || InputManager.ActiveDevice.LeftStick.WasPressed || InputManager.ActiveDevice.RightStick.WasPressed || InputManager.ActiveDevice.DPad.WasPressed) {
            gamePadButtonsObj.SetActive(true);
            Destroy(gameObject);
        }
	}
}
