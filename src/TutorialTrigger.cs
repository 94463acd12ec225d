/*
 * When the player enters, shows the tutorial hint for this trigger for four seconds and hides all
 * the others. A Clear trigger hides every hint. The trigger then destroys itself.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
	public TutorialTriggerType triggerType;
	
	void OnTriggerEnter (Collider other) {
		MainPlayer p = other.gameObject.GetComponent<MainPlayer>();
		if(p == null)
			return;

		for (TutorialTriggerType i = TutorialTriggerType.Hop; i < TutorialTriggerType.NumTriggers; i++) {
			if (i == triggerType && triggerType != TutorialTriggerType.Clear)
				TutorialController.ShowGUI(i, 4.0f);
			else
				TutorialController.HideGUI(i);
		}

		Destroy(gameObject);
	}
}
