/*
 * Animates one powerup meter panel in a vertical stack. Show sets its slot below the base position
 * by rank and slides it in from the left. SetValue fills the meter relative to the largest value
 * seen. If the meter stays empty for 0.1 seconds, the panel slides out, hides and asks PowerupsGUI
 * to remove it, which renumbers the rest.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerupGUIItem : MonoBehaviour {
	public Image meterFill;

	private const float panelSpacing = 45.0f;
	private const float moveSpeedX = 1000.0f;
	private const float moveSpeedY = 300.0f;
	private const float hiddenX = 180.0f;

	private Vector3 basePos;
	private bool baseSet = false;

	private Vector3 target;
	private Vector3 hideModifier;
	private int rank;

	private float maxValue;

	public void Show(int rank)
	{
		if(!baseSet) {
			// The base is captured only on the first show, so every rank offset is measured from
			// the panel's original position.
			basePos = transform.localPosition;
			baseSet = true;
		}
		gameObject.SetActive(true);
		SetRank(rank);
		transform.localPosition = target + Vector3.left * hiddenX;
	}

	public void hide()
	{
		gameObject.SetActive(false);
		SetRank(0);
	}

	public void SetRank(int rank)
	{
		this.rank = rank;
		// Each rank moves the panel 45 units down, so rank 2 sits 90 below the base.
		target = basePos + rank * panelSpacing * Vector3.down;
	}

	public void SetValue(float value)
	{
		// maxValue is never lowered, so values of 10 then 5 give half fill.
		if(value >= maxValue) {
			maxValue = value;
		}
		meterFill.fillAmount = Mathf.Max(0.0f, value / maxValue);

		if(meterFill.fillAmount == 0.0f) {
			StartCoroutine(WaitAndHide(0.1f));
		} else {
			// A nonzero value cancels a pending slide-out.
			hideModifier = Vector3.zero;
		}
	}

	private IEnumerator WaitAndHide(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Checking again after the wait keeps the panel if the meter was refilled during the
		// delay.
		if(meterFill.fillAmount == 0.0f) {
			hideModifier = Vector3.left * hiddenX;
		}
	}

	private void Awake()
	{
		maxValue = 0.0f;
		SetRank (0);
		hide ();
	}

	private void Update()
	{
		if(GameData.gameState == GameState.PAUSED) return;

		Vector3 realTarget = target + hideModifier;
		if(transform.localPosition != realTarget) {
			transform.localPosition = new Vector3(	Mathf.MoveTowards(transform.localPosition.x, realTarget.x, moveSpeedX * Time.deltaTime),
			                                      	Mathf.MoveTowards(transform.localPosition.y, realTarget.y, moveSpeedY * Time.deltaTime),
			                                      	realTarget.z);
			// Only a slide-out ends in hiding and removal; a finished slide-in does not.
			if(transform.localPosition == realTarget && hideModifier != Vector3.zero) {
				hideModifier = Vector3.zero;
				hide();
				PowerupsGUI.RemoveItem(this);
			}
		}
	}
}
