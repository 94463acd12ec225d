/*
 * Floating label showing a leaderboard entry's score, name and avatar next to a score zombie. Each
 * frame it follows the zombie's head, moving faster the farther it lags, and draws a line between
 * the tag and the head. It destroys itself once the head is gone.
 */
using UnityEngine;

public class ZombieScoreTag : MonoBehaviour {
	public TextMesh scoreTextMesh;
	public TextMesh nameTextMesh;
	public GameObject avatarQuad;
	public Transform tagEndTransform;

	private LineRenderer lr;
	private Transform tagStartTransform;

	private const float minFollowSpeed = 4.0f;
	private const float followMul = 2.0f;

	public static ZombieScoreTag Create(Zombie z, GameServiceManager.TopScore ts) {
		GameObject tag = PrefabFactory.Instance.CreateZombieScoreTag();
		ZombieScoreTag zsTag = tag.GetComponent<ZombieScoreTag>();
		// A null score leaves the prefab's texts unchanged, and missing player data or a missing
		// avatar hides the avatar quad.
		if(ts != null) {
			zsTag.scoreTextMesh.text = ts.score.ToString();
			zsTag.nameTextMesh.text = ts.playerTemplate != null ? ts.playerTemplate.Name : "";
			if(ts.playerTemplate != null) {
				if(ts.playerTemplate.Avatar != null)
					zsTag.avatarQuad.renderer.material.mainTexture = ts.playerTemplate.Avatar;
				else
					zsTag.avatarQuad.renderer.enabled = false;
			}
			else
				zsTag.avatarQuad.renderer.enabled = false;
		}
		zsTag.transform.position = z.transform.position;
		zsTag.tagStartTransform = z.HeadTransform();
		return zsTag;
	}

	void Start() {
		lr = gameObject.GetComponent<LineRenderer>();
		lr.SetVertexCount(2);
	}

	void Update() {
		if(tagStartTransform == null) {
			Destroy(gameObject);
			return;
		}
		// Speed grows with the squared distance, so 3 units behind gives 9 * 2 = 18 per second.
		// Close up it never drops below 4.
		float speed = Mathf.Max(minFollowSpeed,
		                        (transform.position - tagStartTransform.position).sqrMagnitude * followMul);
		transform.position = Vector3.MoveTowards(transform.position,
		                                         tagStartTransform.position,
		                                         Time.deltaTime * speed);
		lr.SetPosition(0, tagEndTransform.position);
		lr.SetPosition(1, tagStartTransform.position);
	}
}
