/*
 * Picks the button's sprite each time it is enabled: the pad sprite when an InControl device is
 * attached and a pad sprite is set, otherwise the touch sprite. The choice is kept in isTouch,
 * which decides what OnClick does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlButton : MonoBehaviour {

    public GameController gameController;
    public Sprite touchSprite;
    public Sprite padSprite;
    public GameObject gamePadButtonsObj;

    bool isTouch = true;

    void OnEnable()
    {
        Image image = GetComponent<Image>();
        // Without an Image the mode is not updated, so isTouch keeps its last value, which starts
        // as true.
        if(image == null)
        {
            return;
        }

        if(InControl.InputManager.ActiveDevice.IsAttached && padSprite != null)
        {
            image.sprite = padSprite;
            isTouch = false;
        }
        else
        {
            image.sprite = touchSprite;
            isTouch = true;
        }
    }

    /// <summary>
    /// Touch mode opens the controls menu; pad mode just activates gamePadButtonsObj.
    /// </summary>
    public void OnClick()
    {
        if(isTouch)
        {
            gameController.OpenControlsMenu();
        }
        else
        {
            gamePadButtonsObj.SetActive(true);
        }
    }
}
