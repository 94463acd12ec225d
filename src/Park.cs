/*
 * Builds the park rows: blank, buffer and swing slices, each made from a prefab and placed at its
 * row index along the forward axis, then fenced, given exteriors and populated. SetObstacles picks
 * which side the swing sits on and whether a fountain stands opposite it. These choices are static
 * and shared by all later slices, so blank rows block the same columns the fountain takes. Rows
 * with recorded top scores get score zombies instead of the regular population.
 */
using UnityEngine;
using System.Collections.Generic;

public class Park : Slice {
	private static bool swingSide;
	private static bool hasFountain;

	public static Park CreateBlank(int index, bool[] previousTraversability)
	{
		GameObject obj = PrefabFactory.Instance.CreateSlice(12);
		Park slice = obj.GetComponent<Park>();
		slice.index = index;
		slice.transform.position += Vector3.forward * index;
		slice.Color();

		// These are the same columns the fountain covers in makeSwingObstacles, so the blocked
		// lane carries on through the blank rows.
		if(swingSide) {
			if(hasFountain) {
				slice.walkability[6] = false;
				slice.walkability[7] = false;
				slice.walkability[8] = false;
			}
		} else {
			if(hasFountain) {
				slice.walkability[1] = false;
				slice.walkability[2] = false;
				slice.walkability[3] = false;
			}
		}

		slice.makeFencing(FencingType.Interior);
		slice.makeExterior(true,true,true);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0) {
			slice.AddScoreZombies(scores);
		} else {
			slice.Populate(0,1,false,-1);
		}
		
		// Swing slices skip this call, so only blank and buffer rows are marked fully traversable
		// here.
		slice.SetFullyTraversable();
		return slice;
	}

	public static Slice CreateBuffer(int index, bool[] previousTraversability)
	{
		GameObject obj = PrefabFactory.Instance.CreateSlice(16);
		Park slice = obj.GetComponent<Park>();
		slice.index = index;
		slice.transform.position += Vector3.forward * index;
		slice.Color();

		slice.makeFencing(FencingType.Interior);
		slice.makeExterior(true,true,true);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0) {
			slice.AddScoreZombies(scores);
		} else {
			slice.Populate(0,1,false,-1);
		}
		
		slice.SetFullyTraversable();
		return slice;
	}

	public static Park CreateSwings(int index, bool[] previousTraversability)
	{
		GameObject obj = PrefabFactory.Instance.CreateSlice(11);
		Park slice = obj.GetComponent<Park>();
		slice.index = index;
		slice.transform.position += Vector3.forward * index;
		slice.Color();

		slice.makeSwingObstacles();
		slice.makeFencing(FencingType.Interior);
		slice.makeExterior(true,true,true);
		
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0) {
			slice.AddScoreZombies(scores);
		} else {
			slice.Populate(0,1,false,-1);
		}
		
		return slice;
	}

	public static void SetObstacles()
	{
		// Random.Range with integer bounds excludes the maximum, so each flag is true half of the
		// time.
		swingSide = Random.Range(0, 2) == 0;
		hasFountain = Random.Range(0, 2) == 0;
	}

	private void createSwing(int ind)
	{
		// The upper bound keeps ind+3, the second blocked cell, inside the walkability array.
		if(ind < 0 || ind >= walkability.Length - 4) return;

		GameObject model = PrefabFactory.Instance.CreateSwing();
		model.transform.position += new Vector3(ind,SurfaceHeight(),index);
		model.transform.parent = transform;
		walkability[ind] = false;
		walkability[ind+3] = false;
	}

	private void makeSwingObstacles()
	{
		// A swing at column 1 blocks 1 and 4 and pairs with a fountain or obstacle at column 7.
		// Otherwise the swing at column 5 blocks 5 and 8 and pairs with one at column 2.
		if(swingSide) {
			createSwing(1);

			if(hasFountain) {
				GameObject fountain = PrefabFactory.Instance.CreateFountain();
				fountain.transform.position += new Vector3(7,SurfaceHeight(),index);
				fountain.transform.parent = transform;
				walkability[6] = false;
				walkability[7] = false;
				walkability[8] = false;
			} else {
				createObstacle(7);
			}
		} else {
			createSwing(5);

			if(hasFountain) {
				GameObject fountain = PrefabFactory.Instance.CreateFountain();
				fountain.transform.position += new Vector3(2,SurfaceHeight(),index);
				fountain.transform.parent = transform;
				walkability[1] = false;
				walkability[2] = false;
				walkability[3] = false;
			} else {
				createObstacle(2);
			}
		}
	}
}
