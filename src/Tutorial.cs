/*
 * Builds the tutorial course rows, each from slice prefab 18, moved forward along z by its index
 * and closed with makeExterior(false, true, true). Rows keep a walkable route on one of three
 * columns: centerPathX 5, firstPathX 7 or secondPathX 4. The kink rows open several adjacent
 * columns at once (5 to 7, or 4 to 7) so the route can shift between them. Each row fences the
 * columns beside the route and marks the route cells in traversability before makeInterior runs.
 * Pickups, zombies and triggers instantiated from the triggers array go at set columns. Only
 * CreateBlank, CreateSparse and CreateSparseZombies carry over previousTraversability.
 */
using UnityEngine;

public class Tutorial : Slice
{
	/// <summary>
	/// Route columns; the kink rows open the span between them.
	/// </summary>
	const int firstPathX = 7;
	const int centerPathX = 5;
	const int secondPathX = 4;

	const int minObstacles = 10, maxObstacles = 10;
	
	/// <summary>
	/// Prefabs indexed by position. Indices 0 to 5 are used here, so the array must hold at least 6
	/// entries.
	/// </summary>
	public UnityEngine.Object[] triggers;
	
	/// <summary>
	/// Marks columns 3 to 5 on top of the carried-over path before ComputeTraversability runs, and
	/// places no interior.
	/// </summary>
	public static Slice CreateBlank(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.SetTraversability(previousTraversability);
		
		tut.traversability[4] = true;
		tut.traversability[5] = true;
		tut.traversability[3] = true;
		tut.ComputeTraversability();
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Index -1 only opens the path, index 0 places special obstacles and the hop hint's trigger on
	/// the start cell, and later rows fence columns 4 and 6. Rows below -1 only get the interior.
	/// </summary>
	public static Slice CreateCenterPath(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		
		if (index >= -1)
		{
			if (index > 0)
			{
				tut.createFenceObstacle(4, 0, 1);
				tut.createFenceObstacle(centerPathX+1, 0, 1);
			}
			else if (index == -1)
			{
				tut.traversability[4] = true;
				tut.traversability[centerPathX+1] = true;
			}
			else
			{
				// Row 0 puts special obstacles on columns 4 and 6, where later rows put fences.
				tut.createSpecialObstacle(4, 0, 0, false);
				tut.createSpecialObstacle(centerPathX+1, 1, 0, false);
				// Each triggers entry used must be a GameObject prefab, since the as cast yields
				// null otherwise.
				GameObject sign = GameObject.Instantiate(tut.triggers[0]) as GameObject;
				sign.transform.position = new Vector3(centerPathX, tut.SurfaceHeight(), index);
				sign.transform.parent = tut.transform;
			}
			// Marked for every row from -1 upward, including row 0.
			tut.traversability[centerPathX] = true;
		}
		
		// minObstacles equals maxObstacles, so this always makes 10 obstacles.
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences every column except 4, with the clear trigger placed in that gap.
	/// </summary>
	public static Slice CreateSecondPathExit(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		for (int i=0; i<3; ++i)
			tut.createFenceObstacle(i, 0, 0);
		tut.createFenceObstacle(3, 1, 0);
		tut.createFenceObstacle(5, 4, 0);
		tut.traversability[secondPathX] = true;
		for (int i=5; i<tut.walkability.Length; ++i)
			tut.createFenceObstacle(i, 0, 0);
		
		GameObject clearTrigger = GameObject.Instantiate(tut.triggers[5]) as GameObject;
		clearTrigger.transform.position = new Vector3(secondPathX, tut.SurfaceHeight(), index);
		clearTrigger.transform.parent = tut.transform;
	
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Single-column row on secondPathX 4, between fences at 3 and 5.
	/// </summary>
	public static Slice CreateSecondPath(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(3, 0, 1);
		tut.createFenceObstacle(5, 0, 1);
		tut.traversability[secondPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Like CreateSecondPath, with extra fences at 6 and 7 and different second arguments at
	/// columns 3 and 6; route column 4 stays marked.
	/// </summary>
	public static Slice CreateSecondPathBlockage(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(6, 4, 0);
		for (int i=7;i>centerPathX; --i)
			tut.createFenceObstacle(i, 0, 0);
		tut.createFenceObstacle(3, 2, 0);
		tut.createFenceObstacle(5, 0, 1);
		tut.traversability[secondPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Keeps two marked columns: secondPathX 4 between fences, and column 7 holding a zombie
	/// between special obstacles at 6 and 8.
	/// </summary>
	public static Slice CreateSecondPathZombie(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createSpecialObstacle(6, 3, 0, false);
		tut.AddZombie(centerPathX+2);
		tut.createSpecialObstacle(8, 3, 0, false);
		tut.createFenceObstacle(3, 0, 1);
		tut.createFenceObstacle(5, 0, 1);
		tut.traversability[centerPathX+2] = true;
		tut.traversability[secondPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Fences columns 6 to 8 and column 4, with the route still on centerPathX 5.
	/// </summary>
	public static Slice CreateFirstKinkPre(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		for (int i = 6; i <= 7; ++i)
			tut.createFenceObstacle(i, 0, 0);
		tut.createFenceObstacle(8, 3, 0);
		tut.createFenceObstacle(6, 1, 0);
		tut.createFenceObstacle(4, 0, 1);
		tut.traversability[centerPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Opens columns 5 to 7 between fences at 4 and 8, so the route can move from centerPathX to
	/// firstPathX; triggers[1] goes on column 5.
	/// </summary>
	public static Slice CreateFirstKink(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(4, 0, 1);
		tut.createFenceObstacle(8, 0, 1);
		for (int i = centerPathX; i <= firstPathX; ++i)
			tut.traversability[i] = true;
		
		GameObject sign = GameObject.Instantiate(tut.triggers[1]) as GameObject;
		sign.transform.position = new Vector3(centerPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Keeps the route on firstPathX 7 between fences at 6 and 8, with a pistol and triggers[2] on
	/// it.
	/// </summary>
	public static Slice CreateFirstKinkPost(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(8, 0, 1);
		tut.traversability[firstPathX] = true;
		tut.createFenceObstacle(firstPathX-1, 2, 0);
		for (int i = centerPathX; i < firstPathX-1; ++i)
			tut.createFenceObstacle(i, 0, 0);
		
		// pistol pickup
		tut.createFenceObstacle(firstPathX-1, 1, 0);
		tut.traversability[centerPathX] = true;
		tut.AddPistol(firstPathX);
		
		GameObject sign = GameObject.Instantiate(tut.triggers[2]) as GameObject;
		sign.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Keeps firstPathX 7 open with a pistol and triggers[2], and fences columns 3 to 6 and 8.
	/// Columns 0 to 2 get obstacles, after a special obstacle at 2.
	/// </summary>
	public static Slice CreateSecondKinkPre(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(firstPathX+1, 0, 1);
		tut.traversability[firstPathX] = true;
		tut.createFenceObstacle(centerPathX+1, 4, 0);
		for (int i = secondPathX; i < firstPathX; ++i)
			tut.createFenceObstacle(i, 0, 0);
		tut.createFenceObstacle(secondPathX-1, 2, 0);
		tut.traversability[secondPathX] = true;

		tut.createSpecialObstacle(secondPathX-2, 2, 0, false);
		for (int i = secondPathX-2; i >= 0; --i)
			tut.createObstacle(i, 0);
			
		// pistol pickup
		tut.AddPistol(firstPathX);
		
		GameObject sign = GameObject.Instantiate(tut.triggers[2]) as GameObject;
		sign.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Opens columns 4 to 7 so the route can shift from firstPathX to secondPathX. It places an RPG
	/// and triggers[4] at column 5 and triggers[3] at column 7. A zombie goes on the marked column
	/// 2, between a special obstacle at 3 and an obstacle at 1.
	/// </summary>
	public static Slice CreateSecondKink(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(firstPathX+1, 0, 1);
		for (int i = secondPathX; i <= firstPathX; ++i)
			tut.traversability[i] = true;
		
		tut.AddRPG(centerPathX);
		
		GameObject sign = GameObject.Instantiate(tut.triggers[4]) as GameObject;
		sign.transform.position = new Vector3(centerPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.createSpecialObstacle(secondPathX-1, 2, 0, false);
		tut.AddZombie(secondPathX-2);
		tut.traversability[secondPathX-2] = true;
		
		tut.createObstacle(secondPathX-3, 0);
		
		sign = GameObject.Instantiate(tut.triggers[3]) as GameObject;
		sign.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Closes the span again: fences at 3, 5, 6 and 8 plus special obstacles at 7 and 2 leave the
	/// route on secondPathX 4.
	/// </summary>
	public static Slice CreateSecondKinkPost(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(firstPathX+1, 4, 0);
		for (int i = centerPathX+1; i < firstPathX; ++i)
			tut.createFenceObstacle(i, 0, 0);
		tut.createSpecialObstacle(firstPathX, 2, 0, false);
		tut.createFenceObstacle(secondPathX+1, 2, 0);
		tut.createFenceObstacle(secondPathX-1, 0, 1);
		tut.traversability[secondPathX] = true;
		
		tut.createSpecialObstacle(secondPathX-2, 3, 0, false);
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Single-column row on firstPathX 7, between fences at 6 and 8.
	/// </summary>
	public static Slice CreateFirstPath(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(firstPathX-1, 0, 1);
		tut.createFenceObstacle(firstPathX+1, 0, 1);
		tut.traversability[firstPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Same as CreateFirstPath, plus a pistol and triggers[2] on column 7.
	/// </summary>
	public static Slice CreateFirstPathPistol(int index)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.createFenceObstacle(firstPathX-1, 0, 1);
		tut.createFenceObstacle(firstPathX+1, 0, 1);
		tut.AddPistol(firstPathX);
		
		GameObject sign = GameObject.Instantiate(tut.triggers[2]) as GameObject;
		sign.transform.position = new Vector3(firstPathX, tut.SurfaceHeight(), index);
		sign.transform.parent = tut.transform;
		
		tut.traversability[firstPathX] = true;
		
		tut.makeInterior(Random.Range(minObstacles, maxObstacles + 1), false, false);
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Carries over the previous path and passes 2 to makeInterior, instead of the 10 used on route
	/// rows.
	/// </summary>
	public static Slice CreateSparse(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.SetTraversability(previousTraversability);
		
		tut.makeInterior(2, false, false);
		tut.ComputeTraversability();
		
		tut.makeExterior(false, true, true);
		return tut;
	}
	
	/// <summary>
	/// Adds one zombie in a random column from 0 to Length - 1, since the integer Random.Range
	/// excludes its top bound. The zombie is added before ComputeTraversability runs.
	/// </summary>
	public static Slice CreateSparseZombies(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(18);
		Tutorial tut = newSlice.GetComponent<Tutorial>();
		tut.index = index;
		tut.transform.position += Vector3.forward * index;
		tut.Color();
		tut.SetTraversability(previousTraversability);
		
		tut.AddZombie(Random.Range(0, tut.walkability.Length));
		tut.ComputeTraversability();
		
		tut.makeExterior(false, true, true);
		return tut;
	}
}
