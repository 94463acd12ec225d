/*
 * Pulls pickups toward itself. While enabled, its trigger registers itself with each pickup that
 * enters and unregisters from each one that leaves, and AttractSpeed gives the pull speed for a
 * position.
 */
using UnityEngine;

public class Magnet : MonoBehaviour 
{
	/// <summary>
	/// Gates OnTriggerEnter; the collider is switched along with it.
	/// </summary>
	private bool isEnabled;

	private float minAttractSpeed = 1.0f;
	private float maxAttractSpeed = 10.0f;

	// Use this for initialization
	void Start () 
	{
		// It starts disabled with the collider off, so nothing registers until Enable is called.
		Disable();	
	}

	public bool IsEnabled() {
		return isEnabled;
	}
	
	public void Enable() 
	{
		isEnabled = true;
		
		collider.enabled = true;
	}
	
	public void Disable()
	{
		isEnabled = false;
		collider.enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("enter");
		if (!isEnabled) { return; }

		Pickup pickup = other.gameObject.GetComponent<Pickup>();
		if (pickup != null) {
			pickup.AddMagnet(this);
		}
	}

	void OnTriggerExit(Collider other)
	{
		Pickup pickup = other.gameObject.GetComponent<Pickup>();
		if (pickup != null) {
			pickup.RemoveMagnet(this);
		}
	}

	public float AttractSpeed(Vector3 pos)
	{
		float dist = (pos - transform.position).magnitude;

		if (dist > 6.0f) {
			return 0.0f;
		}

		// Speed rises quadratically as distance falls: 1 at six units, 3.25 at three and 10 at
		// zero, and it is 0 beyond six.
		float x = dist/6f - 1;
		return (maxAttractSpeed-minAttractSpeed)*x*x+minAttractSpeed;

	 }
}
