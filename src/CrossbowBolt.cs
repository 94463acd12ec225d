/*
 * A bolt that flies straight along its forward axis each unpaused frame until a raycast finds
 * something, then stops and embeds there. The base trigger and collision callbacks are overridden
 * to do nothing. Start builds the raycast mask from the layer collision matrix, turns the collider
 * off and starts a timer that destroys the bolt after timeToLive unless it has stuck. Once stuck,
 * done halts movement and cancels that timer.
 */
using UnityEngine;
using System.Collections;

public class CrossbowBolt : Projectile {

    [SerializeField]
    LayerMask stickLayerMask;
    [SerializeField]
    AudioClip hitSound;

    bool done = false;

    int willCollideMask;

	protected override void OnTriggerEnter () {
	}

    protected override void OnCollisionEnter(Collision c)
    {
    }

    bool Stick()
    {
        // Casts from half a unit behind along a ray of at least 1 unit, catching anything within
        // half a unit or this frame's move ahead.
        RaycastHit[] hits = Physics.RaycastAll(transform.position - transform.forward*0.5f, transform.forward, Mathf.Max(1.0f, 0.5f + speed*Time.deltaTime), willCollideMask);
        // RaycastAll returns hits in no set order, so they are sorted nearest first.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        // Only the nearest hit is used; the loop returns on its first pass.
        foreach (RaycastHit hit in hits)
        {
            if (hitSound != null)
                AudioSource.PlayClipAtPoint(hitSound, transform.position);
            gameObject.layer = 12;
            collider.enabled = true;
            done = true;
            TrailRenderer trails = GetComponentInChildren<TrailRenderer>();
            if (trails != null)
            {
                // The trail is detached in place so it stays where the bolt stopped, and it is
                // destroyed on its own after timeToLive.
                trails.transform.SetParent(null, true);
                Destroy(trails.gameObject, timeToLive);
            }

            Enemy e = hit.collider.gameObject.GetComponent<Enemy>();
            if (e != null)
            {
                e.Stick(this);
                e.Damage(damage, hit.point, transform.forward*50.0f, DestructionEffect.None, true);
            }
            else
            {
                transform.position = hit.point;
                // The empty holder is parented to the hit object, so the bolt follows it as it
                // moves; destroying the holder after timeToLive also removes the bolt beneath it.
                GameObject holder = new GameObject();
                holder.transform.parent = hit.collider.transform;
                transform.parent = holder.transform;
                Destroy(holder, timeToLive);
            }
            return true;
        }
        return false;
    }

    IEnumerator WaitThenDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!done)
            Destroy(gameObject);
    }

    protected override void Update()
    {
        if (GameData.gameState == GameState.PAUSED||done)
        {
            return;
        }
        Vector3 change = transform.forward * speed * Time.deltaTime;
        // The ray in Stick already reaches this frame's move, so the bolt sticks before it can
        // pass through what lies ahead.
        if (!Stick())
            transform.position += change;
    }

    bool WillCollide(Vector3 delta)
    {
        return Physics.Raycast(transform.position, delta, delta.magnitude, willCollideMask);
    }

    protected override void Start()
    {
        StartCoroutine(WaitThenDestroy(timeToLive));
        // Adds each of layers 0 to 29 that this layer collides with; for these values i & 0x1F
        // equals i.
        for (int i = 0; i < 30;i++ )
        {
            if(!Physics.GetIgnoreLayerCollision(gameObject.layer, i))
            {
                willCollideMask |= (1 << (i & 0x1F));
            }
        }
        collider.enabled = false;
	}
}
