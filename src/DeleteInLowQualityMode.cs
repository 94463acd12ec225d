/*
 * Destroys this object at start when GameData.lowQualityMode equals 1.
 */
using UnityEngine;

public class DeleteInLowQualityMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(GameData.lowQualityMode == 1)
        {
            Destroy(gameObject);
        }
	}
}
