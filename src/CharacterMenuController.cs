/*
 * Lets the player confirm the character selected in the menu, and resets the scroll box whenever
 * the menu opens.
 */
using UnityEngine;
public class CharacterMenuController : MonoBehaviour {
  public GameController gc;
	public ScrollBox3D scrollBox;

	public static bool scrollMakeSound = false;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Open (){
		scrollBox.ResetScrollPos();
	}

	public void Dismiss(){
	}

	public void PlayPressed(){
		// If the same character is picked again, the loaded scene is kept. Otherwise the choice is
		// stored and Play is reloaded.
		if(GameData.curCharacter == (int)MenuCharacter.selectedInMenu){
			gc.OpenPlayMenu(false);
			return;
		}
		GameData.curCharacter = (int)MenuCharacter.selectedInMenu;
		Application.LoadLevel("Play");
		gc.OpenPlayMenu(true);
	}
}
