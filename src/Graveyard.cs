/*
 * Static factories that build the rows of the graveyard section, each placed at its index along
 * the z axis. Every factory spawns a slice prefab, recolors it, copies walkability from the
 * previous row (except CreateBlank), adds its own features, then places zombies. A row with stored
 * top scores gets score zombies, and otherwise it gets a random batch through Populate with the
 * minZombies and maxZombies limits. The mausoleum rows read the shared static mausoleumPosition,
 * so PickMausoleumPosition must run before CreateMausBorder and CreateMausoleum for those rows to
 * line up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Graveyard : Slice
{
	private const int minZombies = 0;
	private const int maxZombies = 2;
	
	/// <summary>
	/// Column of the mausoleum's left end, 1 or 6. It is static so that every row built after the
	/// last pick uses the same column.
	/// </summary>
	private static int mausoleumPosition;
	
	public static Slice CreateGraves(int index, bool[] previousTraversability)
	{
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice(3);
		Graveyard graveyard = graveyardGO.GetComponent<Graveyard>();

		graveyard.index = index;
		// Shifting by index along z puts the row at its own depth.
		graveyard.transform.position += Vector3.forward*index;
		graveyard.Color();
		graveyard.SetTraversability(previousTraversability);
		// makeInterior receives a random 2, 3 or 4, since the int Range excludes its upper bound.
		graveyard.makeInterior(UnityEngine.Random.Range(2,5),false);
		graveyard.makeExterior(false,true);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		// Score zombies replace the random ones, so a row with stored scores gets nothing from
		// Populate.
		if (scores.Count > 0) {
			graveyard.AddScoreZombies(scores);
		} else {
			graveyard.Populate(minZombies, maxZombies, false, -1);
		}

		// Runs after all features are placed, so the result reflects this row's final layout.
		graveyard.ComputeTraversability();

		return graveyard;
	}

	public static Slice CreateGraveFencing(int index, bool[] previousTraversability)
	{
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice(4);
		Graveyard graveyard = graveyardGO.GetComponent<Graveyard>();

		graveyard.index = index;
		graveyard.transform.position += Vector3.forward*index;
		graveyard.Color();
		graveyard.SetTraversability(previousTraversability);
		graveyard.makeFencing(FencingType.Entrance, false);
		graveyard.makeExterior(false,true);

		// Fence rows get score zombies only and never a random batch.
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyard.AddScoreZombies(scores);
		}

		graveyard.ComputeTraversability();

		return graveyard;
	}

	public static Slice CreateBlank(int index, bool[] previousTraversability, bool withGun=false)
	{
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice(3);
		Graveyard graveyard = graveyardGO.GetComponent<Graveyard>();
		
		graveyard.index = index;
		graveyard.transform.position += Vector3.forward*index;
		graveyard.Color();
		graveyard.makeExterior(false,true,true);

		if (withGun) {
			Pickup pickup = Pickup.CreatePistolOrShotgun();
			// Puts the gun two cells left of the middle or one cell right of it, so with a
			// ten-cell walkability row x is 3 or 6. The index term moves it onto this row.
			pickup.transform.position += (UnityEngine.Random.Range(0,2)==0?graveyard.walkability.Length/2-2:graveyard.walkability.Length/2+1)*Vector3.right + index*Vector3.forward;
		}

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyard.AddScoreZombies(scores);
		} else if (!withGun) {
			graveyard.Populate(minZombies, maxZombies, false, -1);
		}

		// The row skips SetTraversability and ends with SetFullyTraversable, so it is open
		// whatever previousTraversability held.
		graveyard.SetFullyTraversable();
		
		return graveyard;
	}

	public static void PickMausoleumPosition()
	{
		// Random.Range(0,2) yields 0 or 1, which gives an even choice between column 1 and column
		// 6.
		mausoleumPosition = UnityEngine.Random.Range(0,2) == 0?1:6;
	}

	public static Slice CreateMausBorder(int index, bool[] previousTraversability)
	{
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice(3);
		Graveyard graveyard = graveyardGO.GetComponent<Graveyard>();
		
		graveyard.index = index;
		graveyard.transform.position += Vector3.forward*index;
		graveyard.Color();
		graveyard.SetTraversability(previousTraversability);

		// Blocks the mausoleum's two end columns and leaves the middle one open. For position 1,
		// cells 1 and 3 are blocked and cell 2 stays free.
		graveyard.walkability[mausoleumPosition] = false;
		graveyard.walkability[mausoleumPosition+2] = false;

		// One obstacle goes on the half away from the mausoleum: a column from 5 to 9 when it sits
		// at 1, and a column from 0 to 4 when it sits at 6.
		if (mausoleumPosition < 5) {
			graveyard.createObstacle(UnityEngine.Random.Range(5,10));
		} else {
			graveyard.createObstacle(UnityEngine.Random.Range(0,5));
		}

		graveyard.makeExterior(false,true);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyard.AddScoreZombies(scores);
		} else {
			graveyard.Populate(minZombies, maxZombies, false, -1);
		}

		graveyard.ComputeTraversability();
		
		return graveyard;
	}

	public static Slice CreateMausoleum(int index, bool[] previousTraversability)
	{
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice(3);
		Graveyard graveyard = graveyardGO.GetComponent<Graveyard>();
		
		graveyard.index = index;
		graveyard.transform.position += Vector3.forward*index;
		graveyard.Color();
		graveyard.SetTraversability(previousTraversability);

		GameObject maus = PrefabFactory.Instance.CreateMausoleum();
		// Parenting the mausoleum to the slice makes it move with the row and be destroyed along
		// with it.
		maus.transform.position += new Vector3(mausoleumPosition,graveyard.SurfaceHeight(),index);
		maus.transform.parent = graveyard.transform;

		graveyard.walkability[mausoleumPosition] = false;
		graveyard.walkability[mausoleumPosition+2] = false;

		if (mausoleumPosition < 5) {
			graveyard.createObstacle(UnityEngine.Random.Range(5,10));
		} else {
			graveyard.createObstacle(UnityEngine.Random.Range(0,5));
		}
		
		graveyard.makeExterior(false,true);

		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyard.AddScoreZombies(scores);
		} else {
			graveyard.Populate(minZombies, maxZombies, false, -1);
		}

		// The coin sits in the open middle column between the two blocked ones.
		graveyard.AddCoin(mausoleumPosition+1);

		graveyard.ComputeTraversability();
		
		return graveyard;
	}
}
