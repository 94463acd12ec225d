/*
 * Plays an explosion sound when spawned, removes its light at half of duration and itself at
 * duration. It counts the kills that Enemy reports; for RPG blasts it records each kill and
 * unlocks achievements at 3 and 5 kills.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public float duration;
	public WeaponType weaponType;
	
	int kills;

	public void IncrementKills() {
		kills++;
		if (weaponType == WeaponType.RPG) {
			GameServiceManager.Instance.RecordKill(WeaponType.RPG);
			if (kills >= 3) {
				GameServiceManager.Instance.UnlockAchievement(AchievementType.KABOOM);
			}
			if (kills >= 5) {
				GameServiceManager.Instance.UnlockAchievement(AchievementType.KABOOMFIVE);
			}
		}
	}
	
	/// <summary>
	/// Pushes outward on the ground plane at 200, the single value given to Mathf.Min, plus 250
	/// upward.
	/// </summary>
	public Vector3 Force(Vector3 pos) {
		Vector3 dir = (pos - transform.position);
		dir.y = 0f;
		return dir.normalized * Mathf.Min(new float[] {2f * 100f}) + Vector3.up * 250f;
	}

	void Start () {
        SoundsManager.PlaySound(SoundType.EXPLOSION);
		Destroy(gameObject, duration);
		Destroy(light, duration / 2);
	}
}
