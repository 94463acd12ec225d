/*
 * Hint panel that Show activates for a set time and Update hides when the timer runs out, skipping
 * paused frames; it can sway around the position recorded in Start.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
	public bool sideToSide;
	public float sideToSideDist = 1;
	public float sideToSideSpeed = 1;
	
	float hideTimer;
	Vector3 basePos;
	float sideToSideParam;
	
	void Start()
	{
		basePos = transform.position;
		Hide();
	}
	
	public void Show(float showTime)
	{
		gameObject.SetActive(true);
		hideTimer = showTime;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		hideTimer = 0;
	}
	
	void Update()
	{
		if (GameData.gameState == GameState.PAUSED)
			return;
		
		if (sideToSide)
		{
			sideToSideParam = (sideToSideParam + Time.deltaTime * sideToSideSpeed) % (2*Mathf.PI);
			// The offset ranges from -1.5 to 0.5 times sideToSideDist, so the sway is not centred
			// on basePos.
			transform.position = basePos + Vector3.right * (Mathf.Sin(sideToSideParam) - 0.5f) * sideToSideDist;
		}
		
		if (hideTimer > 0)
		{
			hideTimer -= Time.deltaTime;
			if (hideTimer <= 0)
				Hide();
		}
	}
}
