/*
 * Builds town rows, one Slice per row index, each moved forward along z by that index. Most
 * factories follow the same order: instantiate a slice prefab, color it, carry over the previous
 * row's traversability, and place the row's own content. They then add fencing, exterior and
 * roadside buildings, then score zombies or random zombies, and finally recompute traversability.
 * Static fields carry state from row to row: building runs counted down across rows, the last rows
 * that got cars or a hydrant, and the gas station side that CreateBlank and CreateGasStation both
 * read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Town : Slice
{
	/// <summary>
	/// Bounds passed to Populate on rows that have no top scores.
	/// </summary>
	const int minZombies = 1, maxZombies = 2;
	
	/// <summary>
	/// Row of the last car attempt; it starts at 0, so no car is tried until a row at least
	/// minCarSpacing away from 0.
	/// </summary>
	static int lastCarIndex;
	/// <summary>
	/// Rows still covered by the current left building run; left fencing and exterior are skipped
	/// while it is above zero.
	/// </summary>
	static int leftBuildingRemains;
	/// <summary>
	/// Whether the prefab for the current left run has been placed, so it is created on the run's
	/// first row only.
	/// </summary>
	static bool leftBuildingExists;
	/// <summary>
	/// Right-hand counterparts of the two fields above.
	/// </summary>
	static int rightBuildingRemains;
	static bool rightBuildingExists;
	/// <summary>
	/// Minimum row distance between car rows and between hydrant rows.
	/// </summary>
	static int minCarSpacing = 4;
	static int minHydrantSpacing = 4;
	/// <summary>
	/// Row of the last hydrant actually built; fallbacks to CreateCarsAndBarrels leave it
	/// unchanged.
	/// </summary>
	static int lastHydrantIndex;
	/// <summary>
	/// Set by PickGasStationSide. When false, the porch sits on the low-index columns and the roof
	/// at column 9; when true, the layout is mirrored.
	/// </summary>
	static bool stationSide;
	
	/// <summary>
	/// Starts a new run on a side only when the previous run there has finished, so a call during a
	/// run is ignored for that side. Example: with 2 left rows remaining, SetBuildings(4, 4) starts
	/// only a 4-row right run.
	/// </summary>
	public static void SetBuildings(int left, int right)
	{
		if (leftBuildingRemains == 0 && left > 0)
		{
			leftBuildingRemains = left;
			leftBuildingExists = false;
		}
		if (rightBuildingRemains == 0 && right > 0)
		{
			rightBuildingRemains = right;
			rightBuildingExists = false;
		}
	}
	/// <summary>
	/// Return the rows left in each run; 0 means SetBuildings can start a new run on that side.
	/// </summary>
	public static int LeftBuilding() { return leftBuildingRemains; }
	public static int RightBuilding() { return rightBuildingRemains; }
	
	/// <summary>
	/// Called once per row after fencing and exterior. The prefab is created on a run's first row,
	/// with the full run length as its size; the count then drops by one each row. Example:
	/// SetBuildings(4, 0) places a size-4 left building and counts down from 4 to 0 over four rows.
	/// Because fencing is decided before this call, all four rows skip left fencing and the fifth
	/// row gets it.
	/// </summary>
	void makeBuildings()
	{
		if (leftBuildingRemains > 0)
		{
			if (!leftBuildingExists)
			{
				createBuilding(false, leftBuildingRemains);
				leftBuildingExists = true;
			}
			leftBuildingRemains--;
		}
		if (rightBuildingRemains > 0)
		{
			if (!rightBuildingExists)
			{
				createBuilding(true, rightBuildingRemains);
				rightBuildingExists = true;
			}
			rightBuildingRemains--;
		}
	}
	
	/// <summary>
	/// Places a roadside prefab just outside the row, at x = -1 on the left (side false) or x =
	/// walkability.Length on the right. Size 2 picks one of two prefabs per side at random, and
	/// size 4 has one prefab per side. Any other size places nothing, though makeBuildings still
	/// counts that run down.
	/// </summary>
	void createBuilding(bool side, int size)
	{
		switch (size)
		{
		case 2:
			if (!side)
			{
				GameObject sideBuilding = PrefabFactory.Instance.CreateBuilding((Random.Range(0, 2) == 0) ? 0 : 4);
				sideBuilding.transform.position += new Vector3(-1, SurfaceHeight(), index);
				sideBuilding.transform.parent = transform;
			}
			else
			{
				GameObject sideBuilding = PrefabFactory.Instance.CreateBuilding((Random.Range(0, 2) == 0) ? 1 : 5);
				sideBuilding.transform.position += new Vector3(walkability.Length, SurfaceHeight(), index);
				sideBuilding.transform.parent = transform;
			}
			break;
		case 4:
			if (!side)
			{
				GameObject sideBuilding = PrefabFactory.Instance.CreateBuilding(2);
				sideBuilding.transform.position += new Vector3(-1, SurfaceHeight(), index);
				sideBuilding.transform.parent = transform;
			}
			else
			{
				GameObject sideBuilding = PrefabFactory.Instance.CreateBuilding(3);
				sideBuilding.transform.position += new Vector3(walkability.Length, SurfaceHeight(), index);
				sideBuilding.transform.parent = transform;
			}
			break;
		}
	}
	
	/// <summary>
	/// Makes a car row when at least minCarSpacing rows have passed since the last one, otherwise a
	/// plain row. Example: with lastCarIndex 10, index 13 gives distance 3, so no car is placed and
	/// makeInterior gets 1 or 2. Index 14 tries a car, passes 0 or 1 to makeInterior and sets
	/// lastCarIndex to 14.
	/// </summary>
	public static Town CreateCarsAndBarrels(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(13);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		// Carrying the previous row's flags forward first lets makeCars see which columns belong
		// to the open path.
		town.SetTraversability(previousTraversability);
		
		if (Mathf.Abs(index - lastCarIndex) >= minCarSpacing)
		{
			town.makeCars();
			town.makeInterior(Random.Range(0, 2), false, false);
			// Updated even when makeCars found its cells on the path and placed nothing, so
			// spacing counts from this row either way.
			lastCarIndex = index;
		}
		else
		{
			town.makeInterior(Random.Range(1, 3), false, false);
		}
		
		// Each side flag is true only when no building run is active on that side. makeBuildings
		// runs afterwards, so a run's last row still counts as occupied.
		town.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeBuildings();
		
		// Rows with recorded top scores get score zombies instead of a random population.
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
			town.Populate(minZombies, maxZombies);
		
		town.ComputeTraversability();
		return town;
	}
	
	/// <summary>
	/// Picks the left cell of a two-cell car. The integer Random.Range excludes its top bound, so
	/// carIndex + 1 is at most the last column. It gives up without retrying if either cell is on
	/// the carried-over path. When left is true, the origin moves to carIndex + 1 and the car turns
	/// 180 degrees.
	/// </summary>
	void makeCars()
	{
		bool left = Random.Range(0, 2) == 0;
		int carIndex = Random.Range(0, walkability.Length - 1);
		if (traversability[carIndex] || traversability[carIndex + 1]) return;
		
		GameObject newCar;
		if (Random.Range(0, 2) == 0)
		{
			newCar = PrefabFactory.Instance.CreateBurningCar_Random();
		}
		else
		{
			newCar = PrefabFactory.Instance.CreateFlippedCar_Random();
		}
		newCar.transform.position += new Vector3(carIndex + (left ? 1 : 0), SurfaceHeight(), index);
		newCar.transform.Rotate(0, left ? 180 : 0, 0);
		newCar.transform.parent = transform;
		
		// Both cells are marked blocked before the caller runs makeInterior.
		walkability[carIndex] = false;
		walkability[carIndex + 1] = false;
	}
	
	/// <summary>
	/// Falls back to an ordinary car row when the last hydrant is fewer than minHydrantSpacing rows
	/// away. While lastHydrantIndex is still 0, indices -3 to 3 fall back.
	/// </summary>
	public static Slice CreateHydrant(int index, bool[] previousTraversability)
	{
		if (Mathf.Abs(index - lastHydrantIndex) < minHydrantSpacing)
			return CreateCarsAndBarrels(index, previousTraversability);
			
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(14);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		town.SetTraversability(previousTraversability);
		
		// Row 0 gets no interior obstacles.
		if (index != 0)
			town.makeInterior(Random.Range(1, 3), false, false);
		
		town.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeBuildings();
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
			town.Populate(minZombies, maxZombies);
		
		// Recorded only here, after a hydrant row has actually been built.
		lastHydrantIndex = index;
		town.ComputeTraversability();
		return town;
	}
	
	/// <summary>
	/// Lights stand in every third column starting at 1 or 2, giving columns 1, 4 and 7 or columns
	/// 2, 5 and 8. Any light that falls on the carried-over path is skipped. The traversability
	/// array must hold at least 9 entries.
	/// </summary>
	public static Slice CreateStreetLights(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(15);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		town.SetTraversability(previousTraversability);
		
		int centerIndex = Random.Range(1, 3);
		if (!town.traversability[centerIndex])
			town.createObstacle(centerIndex, 0);
		if (!town.traversability[centerIndex + 3])
			town.createObstacle(centerIndex + 3, 0);
		if (!town.traversability[centerIndex + 6])
			town.createObstacle(centerIndex + 6, 0);
		
		town.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		town.makeBuildings();
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
			town.Populate(minZombies, maxZombies);
		
		town.ComputeTraversability();
		return town;
	}
	
	/// <summary>
	/// Fencing and exterior go on both sides whatever the building runs say, and makeBuildings is
	/// not called.
	/// </summary>
	public static Town CreateEntrance(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(6);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		town.SetTraversability(previousTraversability);
		
		if (index != 0)
			town.makeInterior(1, false, false);
		
		town.makeFencing(FencingType.Interior, true, null, true, true);
		town.makeExterior(true, true, true);
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
			town.Populate(minZombies, maxZombies);
		
		town.ComputeTraversability();
		
		// Clears any unfinished building runs after the row is built, so SetBuildings is free on
		// both sides for the rows that follow.
		leftBuildingRemains = 0;
		rightBuildingRemains = 0;
		leftBuildingExists = false;
		rightBuildingExists = false;
		return town;
	}
	
	/// <summary>
	/// Ignores previousTraversability and ends fully traversable. With station set, it blocks the
	/// same column that CreateGasStation blocks for its roof under the current stationSide: column
	/// 9 when false, column 0 when true.
	/// </summary>
	public static Town CreateBlank(int index, bool station, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(9);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		
		if (station)
		{
			if (!stationSide)
				town.walkability[9] = false;
			else
				town.walkability[0] = false;
		}
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
			town.Populate(minZombies, maxZombies);
		
		town.SetFullyTraversable();
		return town;
	}
	
	/// <summary>
	/// CreateBlank and CreateGasStation both read this choice, so calling it between their rows
	/// would put them on different sides.
	/// </summary>
	public static void PickGasStationSide()
	{
		stationSide = Random.Range(0, 2) == 0;
	}
	
	/// <summary>
	/// Lays out fixed columns of a 10-wide row, mirrored by stationSide. Example with stationSide
	/// false and sideWidth 2: the porch blocks columns 0 and 1, the centre piece blocks 4 and 5,
	/// and the roof blocks 9, leaving 2, 3, 6, 7 and 8 walkable. previousTraversability is not
	/// read, and only score zombies are added, with no random Populate.
	/// </summary>
	public static Town CreateGasStation(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(8);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		
		// Porch width of 1 or 2 columns.
		int sideWidth = Random.Range(1, 3);
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		
		if (!stationSide)
		{
			GameObject porch = PrefabFactory.Instance.CreateGasStation(0);
			porch.transform.position += new Vector3(sideWidth, town.SurfaceHeight(), index);
			porch.transform.parent = town.transform;
			for (int i=0; i<sideWidth; ++i)
				town.walkability[i] = false;
			
			GameObject roof = PrefabFactory.Instance.CreateGasStation(3);
			roof.transform.position += new Vector3(9, town.SurfaceHeight(), index);
			roof.transform.parent = town.transform;
			town.walkability[9] = false;
			
			// The flame emitter appears only on rows without top scores. It sits on the porch
			// column nearest the centre and is started with 3 here and -3 on the mirrored side.
			if (topScores.Count == 0)
			{
				GameObject fire = PrefabFactory.Instance.CreateFlameEmitter();
				fire.transform.position += new Vector3(-1 + sideWidth, town.SurfaceHeight(), index);
				fire.transform.parent = town.transform;
				FlameEmitter f = fire.GetComponent<FlameEmitter>();
				f.StartEmitting(3);
			}
		}
		else
		{
			GameObject porch = PrefabFactory.Instance.CreateGasStation(1);
			porch.transform.position += new Vector3(10 - sideWidth, town.SurfaceHeight(), index);
			porch.transform.parent = town.transform;
			for (int i=10 - sideWidth; i<10; ++i)
				town.walkability[i] = false;
			
			GameObject roof = PrefabFactory.Instance.CreateGasStation(4);
			roof.transform.position += new Vector3(0, town.SurfaceHeight(), index);
			roof.transform.parent = town.transform;
			town.walkability[0] = false;
			
			if (topScores.Count == 0)
			{
				GameObject fire = PrefabFactory.Instance.CreateFlameEmitter();
				fire.transform.position += new Vector3(10 - sideWidth, town.SurfaceHeight(), index);
				fire.transform.parent = town.transform;
				FlameEmitter f = fire.GetComponent<FlameEmitter>();
				f.StartEmitting(-3);
			}
		}
		
		int centerStart = 4;
		GameObject center = PrefabFactory.Instance.CreateGasStation(2);
		center.transform.position += new Vector3(centerStart, town.SurfaceHeight(), index);
		center.transform.parent = town.transform;
			
		town.walkability[centerStart] = false;
		town.walkability[centerStart + 1] = false;
		
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		
		return town;
	}
	
	/// <summary>
	/// Ends fully traversable. Without top scores, one barrel emitter goes outside the row, either
	/// at x = -3 with argument 4 or at x = 12 with argument -4, so the sign follows the side. Rows
	/// with top scores get score zombies and no emitter.
	/// </summary>
	public static Town CreateRollingBarrels(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(8);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		else
		{
			bool side = Random.Range(0, 2) == 0;
			if (!side)
			{
				GameObject gaspump = PrefabFactory.Instance.CreateBarrelEmitter();
				gaspump.transform.position += new Vector3(-3, town.SurfaceHeight(), index);
				gaspump.transform.parent = town.transform;
				BarrelEmitter f = gaspump.GetComponent<BarrelEmitter>();
				f.StartEmitting(4);
			}
			else
			{
				GameObject gaspump = PrefabFactory.Instance.CreateBarrelEmitter();
				gaspump.transform.position += new Vector3(12, town.SurfaceHeight(), index);
				gaspump.transform.parent = town.transform;
				BarrelEmitter f = gaspump.GetComponent<BarrelEmitter>();
				f.StartEmitting(-4);
			}
		}
		
		town.SetFullyTraversable();
		return town;
	}
	
	/// <summary>
	/// Places size-2 buildings on both sides directly, without touching the building-run counters.
	/// It passes 0 or 1 to makeInterior and adds no random zombies.
	/// </summary>
	public static Town CreateBarrelBuildings(int index, bool[] previousTraversability)
	{
		GameObject newSlice = PrefabFactory.Instance.CreateSlice(8);
		Town town = newSlice.GetComponent<Town>();
		town.index = index;
		town.transform.position += Vector3.forward * index;
		town.Color();
		town.SetTraversability(previousTraversability);
		
		town.makeInterior(Random.Range(0, 2), false, false);
		town.createBuilding(false, 2);
		town.createBuilding(true, 2);
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (topScores.Count > 0)
			town.AddScoreZombies(topScores);
		
		town.ComputeTraversability();
		return town;
	}
}
