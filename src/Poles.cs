/*
 * Builds rows that hold utility poles, on grass or on paved town ground. Each creator first checks
 * the distance to the last pole row of the same kind, and if the row is too close it returns a
 * woods row or a cars-and-barrels row instead. Otherwise it copies the previous row's
 * traversability and places two poles six columns apart in cells that are walkable and not flagged
 * traversable. It then recomputes traversability. A pole may also claim two neighbouring cells on
 * one side, depending on the model variant chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Poles : Slice {
	/// <summary>
	/// Static, so spacing is measured across every row built, not per slice.
	/// </summary>
	private static int lastPoleIndex_grass = 0;
	private static int lastPoleIndex_paved = 0;
	private static int minPoleSpacing_grass = 6;
	private static int minPoleSpacing_paved = 5;

	public static Slice CreateGrass(int index, bool[] previousTraversability)
	{
		// With the last grass pole row at 10, row 14 is 4 away and becomes woods, while row 16
		// gets poles; row 0 never does.
		if(Mathf.Abs(index - lastPoleIndex_grass) < minPoleSpacing_grass || index == 0) {
			return Woods.CreateWoods(index, previousTraversability);
		}

		GameObject obj = PrefabFactory.Instance.CreateSlice(2);
		Poles slice = obj.GetComponent<Poles>();
		slice.index = index;
		slice.transform.position += Vector3.forward * index;
		// Traversability is copied before makePoles because createPole refuses cells flagged
		// there.
		slice.SetTraversability(previousTraversability);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		// Rows holding score zombies only get single-cell poles.
		slice.makePoles(scores.Count > 0);
		slice.makeExterior(false,true,true);
		slice.Color();
		lastPoleIndex_grass = index;

		if(scores.Count > 0) {
			slice.AddScoreZombies(scores);
		}

		slice.ComputeTraversability();
	
		return slice;
	}

	public static Slice CreateTown(int index, bool[] previousTraversability)
	{
		if(Mathf.Abs(index - lastPoleIndex_paved) < minPoleSpacing_paved) {
			return Town.CreateCarsAndBarrels(index, previousTraversability);
		}

		GameObject obj = PrefabFactory.Instance.CreateSlice(10);
		Poles slice = obj.GetComponent<Poles>();
		slice.index = index;
		slice.transform.position += Vector3.forward * index;
		slice.SetTraversability(previousTraversability);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		slice.makePoles(scores.Count > 0);
		slice.makeFencing(FencingType.Interior);
		slice.makeExterior(true,true,true);
		slice.Color();
		lastPoleIndex_paved = index;

		if(scores.Count > 0) {
			slice.AddScoreZombies(scores);
		}

		slice.ComputeTraversability();
	
		return slice;
	}

	private void createPole(int ind, bool standing)
	{
		if(ind < 0 || ind >= walkability.Length) return;
		// Cells already blocked or flagged traversable are left alone, so that pole is skipped
		// entirely.
		if(!walkability[ind] || traversability[ind]) return;

		GameObject model;
		if(standing) {
			model = PrefabFactory.Instance.CreatePole(0);
		} else if(ind < 2) {
			if(walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
				model = PrefabFactory.Instance.CreatePole(1);
				walkability[ind+1] = false;
				walkability[ind+2] = false;
			} else {
				model = PrefabFactory.Instance.CreatePole(0);
			}
		} else if(ind > walkability.Length - 3) {
			if(walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
				model = PrefabFactory.Instance.CreatePole(2);
				walkability[ind-1] = false;
				walkability[ind-2] = false;
			} else {
				model = PrefabFactory.Instance.CreatePole(0);
			}
		} else {
			// Random
			int rand = Random.Range(0,2);
			if(rand == 0) {
				if(walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
					model = PrefabFactory.Instance.CreatePole(2);
					walkability[ind-1] = false;
					walkability[ind-2] = false;
				} else if(walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
					model = PrefabFactory.Instance.CreatePole(1);
					walkability[ind+1] = false;
					walkability[ind+2] = false;
				} else {
					model = PrefabFactory.Instance.CreatePole(0);
				}
			} else {
				if(walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
					model = PrefabFactory.Instance.CreatePole(1);
					walkability[ind+1] = false;
					walkability[ind+2] = false;
				} else if(walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
					model = PrefabFactory.Instance.CreatePole(2);
					walkability[ind-1] = false;
					walkability[ind-2] = false;
				} else {
					model = PrefabFactory.Instance.CreatePole(0);
				}
			}
		}

		model.transform.position += new Vector3(ind,SurfaceHeight(),index);
		model.transform.parent = transform;
		walkability[ind] = false;
	}
	
	private void makePoles(bool standing = false)
	{
		// lower is 0, 1 or 2, so the pair lands at columns 0 and 6, 1 and 7, or 2 and 8.
		int lower = 1 + Random.Range(-1,2);

		createPole(lower, standing);
		createPole(lower+6, standing);
	}
}
