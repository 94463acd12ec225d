using UnityEngine;
public class WeaponMenuController : MonoBehaviour {
	public ScrollBox3D scrollBox;

	public static bool scrollMakeSound = false;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each time the list is opened it starts from its reset scroll position.
	/// </summary>
	public void Open (){
		scrollBox.ResetScrollPos();
	}
}
