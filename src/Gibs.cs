/*
 * Turns a group of child rigidbodies into loose physics pieces that remove themselves after a set
 * time. Awake either freezes every child body and collider for later use or starts the effect at
 * once; StartGibbing detaches the object, wakes the pieces and schedules the destroy. Force,
 * torque and gravity changes only apply once gibbing has started, and collision sounds are limited
 * to one per half second.
 */
using UnityEngine;

public class Gibs : MonoBehaviour 
{
    private const float minTimeBetweenSounds = 0.5f;

	public float ttl = 3f;
	public bool startAsleep;
	
	private bool gibbing;
    private float timeOfLastSound;
	
	protected virtual void Awake () 
	{
		if (startAsleep)
		{
			Sleep ();
		}
		else
		{
			StartGibbing ();
		}
	}
	
	public bool IsGibbing ()
	{
		return gibbing;
	}
	
	public void StartGibbing ()
	{
		if (gibbing)
			return;
		// Detached so the pieces stop following the former parent and are not destroyed with it.
		transform.parent = null;
		WakeUp ();
		gibbing = true;
		// Runs once because of the gibbing guard; ttl seconds later the whole object and its
		// pieces are removed.
		Destroy (gameObject, ttl);
	}
	
	public void Sleep ()
	{
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody r in rigidbodies)
		{
			// Kinematic, with collisions and colliders off, so the resting pieces neither move nor
			// hit anything while hidden.
			r.isKinematic = true;
			r.detectCollisions = false;
			r.Sleep ();
		}

		Collider[] colliders = gameObject.GetComponentsInChildren<Collider> ();
		foreach (Collider c in colliders)
		{
			c.enabled = false;
		}
	}
	
	public void WakeUp ()
	{
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody r in rigidbodies)
		{
			r.WakeUp ();
			r.detectCollisions = true;
			r.isKinematic = false;
		}	

		Collider[] colliders = gameObject.GetComponentsInChildren<Collider> ();
		foreach (Collider c in colliders)
		{
			c.enabled = true;
		}
	}

	public void AddForce (Vector3 force)
	{
		if (!gibbing)
			return;
		
		float magnitude = force.magnitude;
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody r in rigidbodies)
		{
			// Each body also gets a random upward push of up to the force's size; a force of
			// length 10 adds between 0 and 10 upward.
			r.AddForce (force + Vector3.up * Random.Range (0f, magnitude));
		}
	}
	
	public void AddTorque (Vector3 torque)
	{
		if (!gibbing)
			return;
		
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody r in rigidbodies)
		{
			r.AddTorque (torque);
		}
	}

	public void ZeroGravity ()
	{
		if (!gibbing)
			return;
		
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
		foreach (Rigidbody r in rigidbodies)
		{
			r.useGravity = false;
		}
	}

    void OnCollisionEnter(Collision c)
    {
        if(audio != null)
        {
            // A later collision within 0.5 seconds of the last sound stays silent and does not
            // reset the timer.
            if(Time.time - timeOfLastSound < minTimeBetweenSounds)
            {
                return;
            }

            audio.Play();
            timeOfLastSound = Time.time;
        }
    }
}
