/*
 * Builds the Tesla-themed slices. Each factory instantiates a prefab, sets the index and z offset,
 * colours it, seeds traversability from the previous row, and adds fences and obstacles. It then
 * adds score zombies when the index has top scores, or otherwise calls Populate, and finishes with
 * a roof piece. Entrance and exit rows are fenced except for the two middle door spaces, while
 * interior and coil rows get end fences and finish with ComputeTraversability. Two static flags
 * carry an edge wall from one interior slice to the next, and each entrance resets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tesla : Slice {
  /// <summary>
  /// Set when an interior slice puts a special wall on space 0. The next interior slice then leaves
  /// space 0 unwalkable with nothing placed there, and clears the flag.
  /// </summary>
  private static bool hasLeftDouble = false;
  /// <summary>
  /// Same rule for the last space of the row.
  /// </summary>
  private static bool hasRightDouble = false;
  private const int minZombies = 0;
  private const int maxZombies = 1;
  private const int minObstacles = 0;
  /// <summary>
  /// Obstacle count per interior or coil slice is drawn from 0 to 2 inclusive.
  /// </summary>
  private const int maxObstacles = 2;

  public bool hasTiles;
  public Material tileMat;
  public GameObject[] doors;
  public GameObject[] roofPieces;
  
  /// <summary>
  /// Tiled slices get tileMat on every part, with the texture's x scale flipped between 5 and -5 on
  /// alternate rows; untiled ones use the base alternation.
  /// </summary>
  public override void Color() {
    if (hasTiles) {
      for (int i = 0; i < alternateMaterialParts.Length; i++) {
        alternateMaterialParts[i].GetComponent<Renderer>().material = tileMat;
        alternateMaterialParts[i].GetComponent<Renderer>().material.mainTextureScale = new Vector2(index % 2 == 0 ? 5 : -5, 1);
      }
    }
    else {
      base.Color();
    }
  }
  
  /// <summary>
  /// Uses the blank prefab and makes every space traversable, places no fences or obstacles, then
  /// adds score zombies or a regular population.
  /// </summary>
  public static Tesla CreateBlank (int index, bool[] previousTraversability) {
    GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.TESLA_BLANK);
    Tesla sliceObject = obj.GetComponent<Tesla>();
    
    sliceObject.index = index;
    sliceObject.transform.position += Vector3.forward * index;
    sliceObject.Color();
    
    sliceObject.SetFullyTraversable();

    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    if (scores.Count > 0) {
      sliceObject.AddScoreZombies(scores);
    }
    else {
      sliceObject.Populate(minZombies, maxZombies);
    }
    
    return sliceObject;
  }
  
  public static Tesla CreateEntrance (int index, bool[] previousTraversability) {
    GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.TESLA);
    Tesla sliceObject = obj.GetComponent<Tesla>();
    
    sliceObject.index = index;
    sliceObject.transform.position += Vector3.forward * index;
    // Tiles are switched off before Color, so the base material alternation applies.
    sliceObject.hasTiles = false;
    sliceObject.Color();
    
    sliceObject.SetTraversability(previousTraversability);
    sliceObject.makeFencing(FencingType.Entrance, true);

    // The two doors stand on the middle spaces (4 and 5 of ten), the gap the entrance fencing
    // leaves.
    GameObject door0 = Instantiate(sliceObject.doors[0]) as GameObject;
    door0.transform.position += new Vector3(sliceObject.walkability.Length / 2 - 1,
                                             sliceObject.SurfaceHeight(), index);
    door0.transform.parent = sliceObject.transform;
    GameObject door1 = Instantiate(sliceObject.doors[1]) as GameObject;
    door1.transform.position += new Vector3(sliceObject.walkability.Length / 2,
                                             sliceObject.SurfaceHeight(), index);
    door1.transform.parent = sliceObject.transform;
    
    sliceObject.makeExterior(true);
    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    if (scores.Count > 0) {
      sliceObject.AddScoreZombies(scores);
    }
    else {
      // Forcing the weapon means an entrance without score zombies always gets a weapon pickup,
      // which also resets the shared pickup counter.
      sliceObject.Populate(minZombies, maxZombies, true);
    }

    // A new building starts with no edge walls carried over.
    hasLeftDouble = false;
    hasRightDouble = false;
    
    // roofPieces 0 is used for entrances, 1 for interior and coil rows, and 2 for exits.
    GameObject roof = Instantiate(sliceObject.roofPieces[0]) as GameObject;
    roof.transform.position += new Vector3(0, sliceObject.SurfaceHeight(), index);
    roof.transform.parent = sliceObject.transform;

    return sliceObject;
  }
  
  public static Tesla CreateExit (int index, bool[] previousTraversability) {
    GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.TESLA);
    Tesla sliceObject = obj.GetComponent<Tesla>();
    
    sliceObject.index = index;
    sliceObject.transform.position += Vector3.forward * index;
    sliceObject.hasTiles = false;
    sliceObject.Color();
    
    sliceObject.SetTraversability(previousTraversability);
    sliceObject.makeFencing(FencingType.Exit, true);

    // The exit uses doors 2 and 3 on the same middle spaces.
    GameObject door0 = Instantiate(sliceObject.doors[2]) as GameObject;
    door0.transform.position += new Vector3(sliceObject.walkability.Length / 2 - 1,
                                             sliceObject.SurfaceHeight(), index);
    door0.transform.parent = sliceObject.transform;
    GameObject door1 = Instantiate(sliceObject.doors[3]) as GameObject;
    door1.transform.position += new Vector3(sliceObject.walkability.Length / 2,
                                             sliceObject.SurfaceHeight(), index);
    door1.transform.parent = sliceObject.transform;

    sliceObject.makeExterior(true);
    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    if (scores.Count > 0) {
      sliceObject.AddScoreZombies(scores);
    }
    else {
      sliceObject.Populate(minZombies, maxZombies);
    }

    GameObject roof = Instantiate(sliceObject.roofPieces[2]) as GameObject;
    roof.transform.position += new Vector3(0, sliceObject.SurfaceHeight(), index);
    roof.transform.parent = sliceObject.transform;

    return sliceObject;
  }
  
  public static Tesla CreateInterior (int index, bool[] previousTraversability, bool isBlank) {
    GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.TESLA);
    Tesla sliceObject = obj.GetComponent<Tesla>();
    sliceObject.index = index;
    sliceObject.transform.position += Vector3.forward * index;
    sliceObject.Color();

    sliceObject.SetTraversability(previousTraversability);
    // Block sides
    sliceObject.walkability[0] = false;
    // Clearing traversability at both ends lets edge obstacles be placed there later, since
    // createSpecialObstacle skips traversable spaces. Walkability is restored below unless a wall
    // from the previous slice continues.
    sliceObject.traversability[0] = false;
    sliceObject.walkability[sliceObject.walkability.Length-1] = false;
    sliceObject.traversability[sliceObject.traversability.Length-1] = false;
    // With exterior set, interior fencing puts outward-facing fences at -1 and 10, outside the
    // row, so no walkability check applies.
    sliceObject.makeFencing(FencingType.Interior, true);
    
    sliceObject.makeExterior(true);
    if (!isBlank) {
      // skipBorder keeps the random obstacles off spaces 0 and 9, which the edge rule below
      // handles.
      sliceObject.makeInterior(Random.Range(minObstacles, maxObstacles + 1), true, true);
    }

    // If the previous interior slice put a special wall here, space 0 stays blocked and the flag
    // clears. Otherwise the space reopens, and on non-blank slices it gets an edge obstacle 3
    // times in 4. Half of those are special walls, which set the flag for the next slice; the rest
    // are regular obstacles with a random quarter turn.
    if (hasLeftDouble) {
      hasLeftDouble = false;
    }
    else {
      sliceObject.walkability[0] = true;
      if (Random.Range(0, 4) != 0 && !isBlank) {
        if (Random.Range(0, 2) == 0) {
          // special case
          sliceObject.createSpecialObstacle(0, Random.Range(0, sliceObject.specialPrefabs.Length), 0);
          hasLeftDouble = true;
        }
        else {
          sliceObject.createObstacle(0, Random.Range(0, 4));
        }
      }
    }
    // Mirror of the left edge rule for the last space, with the special wall flipped.
    if (hasRightDouble) {
      hasRightDouble = false;
    }
    else {
      sliceObject.walkability[sliceObject.walkability.Length-1] = true;
      if (Random.Range(0, 4) != 0 && !isBlank) {
        if (Random.Range(0, 2) == 0) {
          sliceObject.createSpecialObstacle(sliceObject.walkability.Length-1,
                                            Random.Range(0, sliceObject.specialPrefabs.Length), 0, true);
          hasRightDouble = true;
        }
        else {
          sliceObject.createObstacle(sliceObject.walkability.Length-1, Random.Range(0, 4));
        }
      }
    }

    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    if (scores.Count > 0) {
      sliceObject.AddScoreZombies(scores);
    }
    else {
      sliceObject.Populate(minZombies, maxZombies);
    }

    GameObject roof = Instantiate(sliceObject.roofPieces[1]) as GameObject;
    roof.transform.position += new Vector3(0, sliceObject.SurfaceHeight(), index);
    roof.transform.parent = sliceObject.transform;

    // Runs last, so reachability spreads over the final walkability, including edges reopened
    // above.
    sliceObject.ComputeTraversability();

    return sliceObject;
  }
  
  public static Tesla CreateTeslaCoil (int index, bool[] previousTraversability, bool withModel) {
    GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.TESLA);
    Tesla sliceObject = obj.GetComponent<Tesla>();
    sliceObject.index = index;
    sliceObject.transform.position += Vector3.forward * index;
    sliceObject.Color();

    sliceObject.SetTraversability(previousTraversability);
    sliceObject.makeFencing(FencingType.Interior, true);
    
    sliceObject.makeExterior(true);
    // The coil stands on the middle spaces (4 and 5), so they are made unwalkable before interior
    // obstacles are chosen.
    sliceObject.walkability[sliceObject.walkability.Length / 2 - 1] = false;
    sliceObject.walkability[sliceObject.walkability.Length / 2] = false;
    sliceObject.makeInterior(Random.Range(minObstacles, maxObstacles + 1), true, true);
    
    if (withModel) {
      int arcCount;
      // Deeper rows spark more: 10, then 20, then 50 concurrent arcs.
      if (index < 50) {
        arcCount = 10;
      }
      else if (index < 150) {
        arcCount = 20;
      }
      else {
        arcCount = 50;
      }
      // Arcs strike within 4 units of the emitter on x and z, each every 3 to 5 seconds.
      TeslaCoil coil = TeslaCoil.Create(4f, 3f, 5f, arcCount);
      coil.transform.position += new Vector3(sliceObject.walkability.Length / 2 - 1,
                                             sliceObject.SurfaceHeight(), sliceObject.index);
      coil.transform.parent = sliceObject.transform;
    }

    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    if (scores.Count > 0) {
      sliceObject.AddScoreZombies(scores);
    }
    else {
      sliceObject.Populate(minZombies, maxZombies);
    }

    GameObject roof = Instantiate(sliceObject.roofPieces[1]) as GameObject;
    roof.transform.position += new Vector3(0, sliceObject.SurfaceHeight(), index);
    roof.transform.parent = sliceObject.transform;

    sliceObject.ComputeTraversability();

    return sliceObject;
  }
}
