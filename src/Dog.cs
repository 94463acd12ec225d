/*
 * A physics-driven dog that every 0.05 to 0.1 seconds shoves itself forward with a random jolt and
 * a random turn, and now and then plays its poo particles and sound. Unleash removes the spring
 * joint that serves as the lead, raises the forward force from 20 to 30, spaces the poos out to 16
 * to 20 seconds and schedules the next one one second later.
 */
using UnityEngine;

public class Dog : MonoBehaviour {

    const float minJumpPeriod = 0.05f;
    const float maxJumpPeriod = 0.1f;

    public ParticleSystem pooParticles;

	float nextJump;
    float nextPoo;
    bool unleashed = false;
    
    float forwardForceMul = 20.0f;
    float minPooPeriod = 8.0f;
    float maxPooPeriod = 10.0f;

    public void Unleash()
    {
        forwardForceMul = 30.0f;
        SpringJoint spring = GetComponent<SpringJoint>();
        if(spring != null)
        {
            Destroy(spring);
        }
        minPooPeriod=16.0f;
        maxPooPeriod=20.0f;
        nextPoo = Time.time + 1.0f;
    }

	void Start () {
        nextJump = Time.time + Random.Range(minJumpPeriod, maxJumpPeriod);
        nextPoo = Time.time + Random.Range(minPooPeriod, maxPooPeriod);
	}
	
	void Update () {
        if(Time.time >= nextJump)
        {
            // The random part is a unit vector scaled to 50, so its strength does not change with
            // direction, while only its direction varies.
            rigidbody.AddForce(transform.forward*forwardForceMul + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized*50.0f);
            // The integer Random.Range excludes its maximum, so the torque runs from -20 to 19.
            rigidbody.AddTorque(Vector3.up * Random.Range(-20, 20));
            nextJump = Time.time + Random.Range(minJumpPeriod, maxJumpPeriod);
        }
        if(Time.time >= nextPoo)
        {
            Poo();
            nextPoo = Time.time + Random.Range(minPooPeriod, maxPooPeriod);
        }
	}

    void Poo()
    {
        if(pooParticles != null)
        {
            pooParticles.Play();
            // Sound plays only together with the particles, never on its own.
            if (audio != null)
                audio.Play();
        }
    }
}
