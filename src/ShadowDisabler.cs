/*
 * Turns off this object's light shadows at start when low quality mode is on.
 */
using UnityEngine;

public class ShadowDisabler : MonoBehaviour {
	void Start() {
		if(GameData.lowQualityMode == 1 && light != null)
			light.shadows = LightShadows.None;
	}
}
