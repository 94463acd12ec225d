/*
 * Runs a flowing slice that spawns floaters at one edge, drives them in one direction and keeps
 * them spaced apart. Update waits out a random delay and then spawns the next floater through the
 * overridable MakeNewFloater. Each floater takes itself out of the list through its destroy
 * delegate, and FloaterAt searches that list. Start pre-runs ten spawns so the slice begins
 * already filled, and OnDestroy removes any floaters still alive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// Liquids are contain Floaters and manage their spawning
public class Liquid : Slice
{
	protected List<Floater> floaters;
	protected float speed;
	protected bool direction;

	protected float timeSinceLastFloater;
	protected float timeUntilNextFloater;
	protected int lastFloaterLength;

	public override Vector3 Force() {
		// The force scales the flow speed by 40 and points it downstream.
		return ( (direction ? Vector3.right : Vector3.left) * speed*40f);
	}

	public float Speed() {
		return speed * (direction ? +1 : -1);
	}

	//finds first floater at x surface/dangerous stuff
	public override Floater FloaterAt(float x)
	{
		foreach ( Floater floater in floaters) {
			// Each floater counts a quarter unit of slack past both ends, so a length-2 floater
			// centered at x 4 matches x from 2.75 to 5.25. The first match in spawn order wins.
			if ( x >= floater.transform.position.x - floater.Length()*0.5f - 0.25f && x <= floater.transform.position.x + floater.Length()*0.5f + 0.25f ) {
				return floater;
			}
		}
		return null;
	}

	//removes floater when it is destroyed
	public void RemoveFloater(Floater df)
	{
		floaters.Remove( df );
	}

	void Start () {
		timeSinceLastFloater = 0;
		timeUntilNextFloater = UnityEngine.Random.Range(0f,5f);
		floaters = new List<Floater>();
		lastFloaterLength = 0;
		// Sets the first ten entries of the inherited death array to true.
		for(int i = 0; i < 10; ++i) {
			death[i] = true;
		}
		// The floater list must exist before preSimulate, which fills the slice.
		preSimulate(10);
	}

	void Update () 
	{
		if(GameData.gameState == GameState.PAUSED) { return; }

		timeSinceLastFloater += Time.deltaTime;
		if (timeSinceLastFloater > timeUntilNextFloater) {
			int newFloaterLength = UnityEngine.Random.Range(1,4);

			Floater prevFloater = null;
			if (floaters.Count > 0) {
				prevFloater = floaters[floaters.Count-1];
			}
			
			Floater df;

			// Rightward flow spawns floaters five units left of the prefab position, and leftward
			// flow spawns them fifteen units right with the speed negated, so they enter from the
			// upstream side.
			if (direction) {
				df = MakeNewFloater(speed, newFloaterLength, prevFloater);
				df.transform.position -= new Vector3(5,0,0);
				floaters.Add( df );
				// The delegate lets a destroyed floater remove itself from the list.
				df.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
			} else {
				df = MakeNewFloater(-speed, newFloaterLength, prevFloater);
				df.transform.position += new Vector3(15,0,0);
				floaters.Add ( df );
				df.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
			}

			float minGap = lastFloaterLength*0.5f + df.Length()*0.5f + 1f;
			// Gap limits in distance units. The lower end is the half-lengths plus one unit of
			// clearance, and the upper end is at least 4 but at most four times the lower end.
			// Two length-1 logs give limits of 2 and 4. Dividing by speed turns these into
			// seconds.
			float maxGap = Mathf.Min(minGap*4, Mathf.Max(minGap,4f));

			timeSinceLastFloater = 0;
			// The lower bound adds half a unit to minGap. With a length-1 floater followed by a
			// length-2 one, minGap is 2.5 and maxGap is 4, so at speed 2 the wait is 1.5 to 2
			// seconds.
			timeUntilNextFloater = UnityEngine.Random.Range((minGap+0.5f)/speed, maxGap/speed);

			lastFloaterLength = df.Length();
		}
	}

	/// <summary>
	/// Replays numFloaters spawn cycles at once. Before each spawn, every existing floater moves
	/// the distance it would cover during the pending wait, so the floaters end up spread out as if
	/// the flow had been running.
	/// </summary>
	void preSimulate(int numFloaters)
	{
		for (int i=0; i < numFloaters; i++) {
			for (int j=0; j < floaters.Count; j++) {
				Vector3 flow = Vector3.right;
				if (!direction) {
					flow = Vector3.left;
				}
				floaters[j].transform.position += flow*speed*timeUntilNextFloater;
			}
			
			int newFloaterLength = UnityEngine.Random.Range(1,4);
			
			Floater prevFloater = null;
			if (floaters.Count > 0) {
				prevFloater = floaters[floaters.Count-1];
			}
			
			Floater df;
			
			if (direction) {
				df = MakeNewFloater(speed, newFloaterLength, prevFloater);
				df.transform.position -= new Vector3(5,0,0);
				floaters.Add( df );
				df.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
			} else {
				df = MakeNewFloater(-speed, newFloaterLength, prevFloater);
				df.transform.position += new Vector3(15,0,0);
				floaters.Add ( df );
				df.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
			}
			
			float minGap = lastFloaterLength*0.5f + df.Length()*0.5f + 1f;
			float maxGap = Mathf.Min(minGap*4, Mathf.Max(minGap,4f));
			
			timeUntilNextFloater = UnityEngine.Random.Range((minGap+0.5f)/speed, maxGap/speed);
			
			lastFloaterLength = df.Length();

		}
		// Resetting the timer makes Update wait out the last drawn interval in full.
		timeSinceLastFloater = 0;
	}


	/// <summary>
	/// Update and preSimulate use the returned floater directly, so each subclass overrides this to
	/// spawn its own floater.
	/// </summary>
	protected virtual Floater MakeNewFloater(float speed, int length, Floater lastFloater) {
		Debug.Log("WARNING: Empty MakeFloater implementation should NOT be called!");
		return null;
	}

	public bool Direction() {
		return direction;
	}

	public void SetDirection(bool dir) {
		direction = dir;
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        foreach (Floater floater in floaters)
        {
            // Floaters already destroyed compare equal to null in Unity and are skipped.
            if (floater != null)
                Destroy(floater.gameObject);
        }
    }
}
