/*
 * Electrocution effect spawned when a zombie dies by electricity. Create positions it, starts the
 * particles, blackens the body and schedules destruction two seconds after effectTime. Update
 * flickers between body and skeleton every flickerTime until effectTime ends, then stops the
 * particles and hides both.
 */
using UnityEngine;

public class ZombieShockEffect : MonoBehaviour {
	public ParticleFix smokeParticles;
	public ParticleFix ashParticles;
	public ParticleFix shockParticles;

	public GameObject body;
	public GameObject skeleton;

	public float effectTime;
	public float flickerTime;

	private float nextFlicker;

	private float particleStopTime;

	public static ZombieShockEffect Create(Transform transform) {
		GameObject g = PrefabFactory.Instance.CreateZombieShockEffect();
		ZombieShockEffect e = g.GetComponent<ZombieShockEffect>();
		e.transform.position = transform.position + Vector3.up * 0.5f;
		e.transform.rotation = transform.rotation;
		e.particleStopTime = Time.time + e.effectTime;
		e.StartEffect();
		Destroy(e.gameObject, e.effectTime + 2.0f);
		return e;
	}

	private void StartEffect() {
		if(smokeParticles != null)
			smokeParticles.Play();
		if(ashParticles != null)
			ashParticles.Play();
		if(shockParticles != null)
			shockParticles.Play();
		if(body != null) {
			foreach(Renderer r in body.GetComponentsInChildren<Renderer>())
				r.material.color = Color.black;
		}
		nextFlicker = Time.time + flickerTime;
	}

	private void Update() {
		if(Time.time > particleStopTime) {
			if(smokeParticles != null)
				smokeParticles.Stop();
			if(ashParticles != null)
				ashParticles.Stop();
			if(shockParticles != null)
				shockParticles.Stop();
			if(body != null) {
				body.SetActive(false);
			}
			if(skeleton != null)
				skeleton.SetActive(false);
			// Clearing these stops the flicker. particleStopTime is pushed 60 seconds ahead so this
			// block does not run again before the destroy.
			body = skeleton = null;
			particleStopTime = Time.time + 60.0f;
		}
		// Once body and skeleton have been cleared, toggleSkeleton does nothing, so this branch
		// only resets the timer.
		if(Time.time > nextFlicker) {
			toggleSkeleton();
			nextFlicker = Time.time + flickerTime;
		}
	}

	private void toggleSkeleton() {
		if(body != null && skeleton != null) {
			body.SetActive(!body.activeSelf);
			// This reads the body's new state, so the skeleton always shows the opposite of the
			// body.
			skeleton.SetActive(!body.activeSelf);
		}
	}
}
