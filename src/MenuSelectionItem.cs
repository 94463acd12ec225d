using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A menu item that a game pad can move to: its highlight shows while it is selected, the hint lists
/// name the items preferred in each direction, and after a submit the selection passes to its
/// counterpart when it has one.
/// </summary>
public class MenuSelectionItem : MonoBehaviour {
	public GameObject highlight;
	public MenuSelectionItem counterpart;
	public List<MenuSelectionItem> topHints;
	public List<MenuSelectionItem> bottomHints;
	public List<MenuSelectionItem> leftHints;
	public List<MenuSelectionItem> rightHints;

	public void Highlight() {
		highlight.SetActive(true);
	}

	public void UnHighlight() {
		highlight.SetActive(false);
	}

	/// <summary>
	/// A plain item leaves every direction to the menu.
	/// </summary>
	public virtual bool ConsumeInput(Vector2 direction) {
		return false;
	}
}
