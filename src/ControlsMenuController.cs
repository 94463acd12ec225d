using UnityEngine;

/// <summary>
/// Open does nothing yet.
/// </summary>
public class ControlsMenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Open()
    {
    }
}
