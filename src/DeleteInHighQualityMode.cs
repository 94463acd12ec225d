using UnityEngine;

public class DeleteInHighQualityMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // Removed when lowQualityMode is 0.
	    if(GameData.lowQualityMode == 0)
        {
            Destroy(gameObject);
        }
	}
}
