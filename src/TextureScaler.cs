/*
 * Sets the main texture scale on the material of every child renderer at start.
 */
using UnityEngine;

public class TextureScaler : MonoBehaviour {
	public Vector2 textureScale = new Vector2(1.0f, 1.0f);

	void Start() {
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
			r.material.mainTextureScale = textureScale;
	}
}
