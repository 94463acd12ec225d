using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour {
	public float largeScreenWidthInInches = 7.0f;
	public float largeScreenScaleFactor = 1.0f;
	
	private void Start() {
		// Screen.dpi can be 0 on some devices, which makes this width infinite; such a screen is
		// not counted as large.
		float screenWidthInInches = Screen.width / Screen.dpi;
		RectTransform rt = GetComponent<RectTransform>();
		if(screenWidthInInches > largeScreenWidthInInches && Screen.dpi > 0
		   && rt != null) {
			// Scales both axes by the factor only on screens wider than the threshold in inches.
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.width * largeScreenScaleFactor);
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.height * largeScreenScaleFactor);
		}
	}
}
