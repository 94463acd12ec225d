/*
 * A floating platform on a water row, split into length cells that enemies claim one at a time.
 * Each unpaused frame it bobs, sinking toward loadedHeight after Bump and otherwise rising to
 * unloadedHeight. It then drifts along x at speed and keeps clear of nextFloater. Both movements
 * are passed to the bound player and enemies through Shift so they ride along.
 */
using UnityEngine;
using System.Collections.Generic;

public class Floater : MonoBehaviour {
	
	public AudioClip[] bumpSounds;
	int bumpSoundIndex;
	
	protected float unloadedHeight;
	protected float loadedHeight;
	
	protected int length;
	
	protected MainPlayer boundPlayer;
	
	protected float downSpeed;
	
	protected float upSpeed;
	
	protected float speed;
	
	protected Floater nextFloater;
	
	protected Vector3 physicalScale;
	
	protected List<Enemy> boundEnemies;
	
	protected bool[] claims = new bool[3];
	
	bool bumping;
	
	public FloaterDestroyDelegate DestroyDelegate;
	
	/// <summary>
	/// Drift speed times 50 along x; for example, speed 2 gives (100, 0, 0).
	/// </summary>
	public Vector3 Force() {
		return Vector3.right * speed * 50f;
	}
	
	/// <summary>
	/// Starts the sink toward loadedHeight and plays the bump sounds in rotation, beginning at a
	/// random one chosen in Awake.
	/// </summary>
	public void Bump() {
		bumping = true;
		if (audio != null && bumpSounds.Length > 0) {
			audio.PlayOneShot(bumpSounds[bumpSoundIndex]);
			bumpSoundIndex = (bumpSoundIndex + 1) % bumpSounds.Length;
		}
	}
	
	/// <summary>
	/// Takes the current height as the resting height and dy below it as the loaded height.
	/// </summary>
	public void SetFloatHeights(float dy) {
		unloadedHeight = transform.position.y;
		loadedHeight = transform.position.y - dy;
	}
	
	public void BindPlayer(MainPlayer player) {
		boundPlayer = player;
	}
	public void UnbindPlayer() {
		boundPlayer = null;
	}
	
	public void BindEnemy(Enemy e) {
		if (!boundEnemies.Contains(e)) {
			boundEnemies.Add(e);
		}
	}
	public void UnbindEnemy(Enemy e) {
		boundEnemies.Remove(e);
	}
	
	/// <summary>
	/// Each cell can be held by one claimant at a time; indices outside 0..length-1 are refused.
	/// </summary>
	public bool Claim(int x) {
		if (!WalkableAt(x)) {
			return false;
		}
		if (claims[x]) {
			return false;
		}
		else {
			claims[x] = true;
			return true;
		}
	}
	/// <summary>
	/// Indices outside the floater, such as -1, are ignored.
	/// </summary>
	public void Unclaim(int x) {
		if (!WalkableAt(x)) {
			return;
		}
		
		claims[x] = false;
	}
	
	public float SurfaceHeight() {
		return transform.position.y + physicalScale.y * 0.5f;
	}
	
	public bool WalkableAt(int x) {
		if (x < 0 || x >= length) {
			return false;
		}
		else {
			return true;
		}
	}
	
	/// <summary>
	/// Centre of cell ind on the surface. Example: length 3 at x 4 has its left edge at 2.5, so
	/// cell 1 is at x 4.0.
	/// </summary>
	public Vector3 PositionAt(int ind) {
		return new Vector3(transform.position.x - length * 0.5f + ind + 0.5f, SurfaceHeight(), transform.position.z);
	}
	
	/// <summary>
	/// Inverse of PositionAt, clamped to 0..length-1. Example: on the same floater, x 3.7 gives
	/// normX 1.2 and cell 1.
	/// </summary>
	public int IndexAt(float x) {
		float normX = x - (transform.position.x - length * 0.5f);
		for (int i = 1; i < length; ++i) {
			if (normX < i) {
				return i - 1;
			}
		}
		return length - 1;
	}
	
	public int Length() {
		return length;
	}

	void OnDestroy() {
		if (DestroyDelegate != null) {
			DestroyDelegate(this);
		}
		UnbindPlayer();
	}

	void Awake () {
		bumpSoundIndex = Random.Range(0, bumpSounds.Length);
		physicalScale = transform.localScale;
		boundEnemies = new List<Enemy>();
	}

	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		// The vertical bob is applied first, and its delta shifts riders even when the floater
		// does not drift.
		Vector3 originalPos = transform.position;
		if (bumping) {
			Vector3 target = new Vector3(transform.position.x, loadedHeight, transform.position.z);
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * downSpeed);
			if (transform.position == target) {
				bumping = false;
			}
		}
		else {
			Vector3 target = new Vector3(transform.position.x, unloadedHeight, transform.position.z);
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * upSpeed);
		}
		
		Vector3 delta = transform.position - originalPos;
		if (boundPlayer != null) {
			boundPlayer.Shift(delta);
		}
		foreach (Enemy e in boundEnemies) {
			if (e != null) {
				e.Shift(delta);
			}
		}
		
		if (speed == 0f) {
			return;
		}

        // Outside x 0..10 the drift speeds up: x -5 gives factor 1.125 and x 12 gives 1.2.
        float factor = 1f;
        if (transform.position.x < 0f) {
            factor = 1f + 0.25f * (1f + transform.position.x / 10f);
        }
        else if (transform.position.x >= 10)
        {
            factor = 1f + 0.25f * (1f - (transform.position.x - 10f) / 10f);
        }
        delta = Vector3.right * speed * Time.deltaTime * factor;

		if (nextFloater != null) {
			// Keeps a one-unit gap between edges; when closer, this floater is pushed away from
			// nextFloater by the shortfall.
			float targetSep = length * 0.5f + nextFloater.Length() * 0.5f + 1f;
			float curSep = nextFloater.transform.position.x - transform.position.x;
			if (Mathf.Abs(curSep) < targetSep) {
				float delS = targetSep - Mathf.Abs(curSep);
				if (curSep < 0f) {
					delta = delta + Vector3.right * delS;
				}
				else {
					delta = delta + Vector3.left * delS;
				}
			}
		}
		transform.position = transform.position + delta;
		
		if (boundPlayer != null) {
			boundPlayer.Shift(delta);
		}
		foreach (Enemy e in boundEnemies) {
			if (e != null) {
				e.Shift(delta);
			}
		}
		// Floaters past x 15 or before x -5 are destroyed, and OnDestroy reports this to
		// DestroyDelegate.
		if (transform.position.x > 15f || transform.position.x < -5f) {
			Destroy(gameObject);
		}
	}
}
