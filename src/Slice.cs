/*
 * Holds the per-space state of one ten-space row of the level, along with the helpers that fill
 * it. Awake sizes every array to ten and marks each space walkable. A subclass factory then sets
 * the index and seeds traversability from the previous row with SetTraversability. Next it places
 * fences and obstacles, which mark their in-row space unwalkable, while interior obstacles avoid
 * spaces already traversable. Finally it spawns zombies and pickups, and may call
 * ComputeTraversability to spread reachability along walkable runs. Placed objects are offset by
 * their space number on x and the slice index on z.
 */
using System.Collections.Generic;
using UnityEngine;

// Slice is a horizontal slice of the world with numIndices spaces in it.
// Walkability is an array of bools of length numIndices representing whether
//   each space has a floor to stand on.
// Traversability is like walkability except it includes the spaces past walls.
//   These spaces will be made walkable when the entire traversability array
//   has been set for a slice. They are initially false here.
// Claims is an array
// Enemies is a list of enemies currently standing on this slice.
public class Slice : MonoBehaviour {
  /// <summary>
  /// Static, so it counts consecutive slices without a pickup across every slice created; Populate
  /// resets it to zero when it adds one.
  /// </summary>
  private static int spacesSincePickup = 0;
  /// <summary>
  /// Target number of spaces SetTraversability marks traversable; the result can exceed it when
  /// there are more regions than this.
  /// </summary>
  private const int minimumTraversability = 3;
  /// <summary>
  /// Populate offers a random pickup only once at least this many slices in a row have had none.
  /// </summary>
  private const int minPickupSpacing = 6;
  
  public Transform[] alternateMaterialParts;
  public Material[] alternateMaterials;
  public Object[] fencePrefabs;
  public ProbabilisticPrefab[] outerPrefabs;
  public ProbabilisticPrefab[] innerPrefabs;
  public Object[] specialPrefabs;  // Dynamic walls

  /// <summary>
  /// Row number; also the world z offset of the slice and of everything placed on it, and its
  /// parity decides the material in Color.
  /// </summary>
  protected int index;
  protected bool[] walkability;
  public bool[] traversability;
  /// <summary>
  /// Traversability handed in from the row before; ComputeTraversability carries a space forward
  /// only if it is also walkable here.
  /// </summary>
  public bool[] previousTraversability;
  protected bool[] death;
  /// <summary>
  /// One flag per space; Claim sets it and Unclaim clears it, so a space is held by one claimer at
  /// a time.
  /// </summary>
  protected bool[] claims;
  protected List<Enemy> enemies;
  protected Vector3 physicalScale;

  /// <summary>
  /// Positions in innerPrefabs whose unique prefab has already been spawned on this slice;
  /// createObstacle creates the list on first use.
  /// </summary>
  protected List<int> usedUniqueIndices;

  // Implement these in child classes:
  // - Force() returns a vector of acceleration
  // - Color() sets alternateMaterialParts[i].gameObject.renderer.material[0] to alternateMaterials[i]
  // - FloaterAt(float x) returns whatever floater is at x position (width / 2 + x, not width / 2 - x),
  //     if none is found, return null
  // - WalkableAt(x) tells you whether the space is walkable (defaults to walkability[x])

  public virtual Vector3 Force() {
    return Vector3.zero;
  }

  /// <summary>
  /// Only even-indexed slices swap materials, giving alternating rows; part i gets material i, and
  /// parts beyond the material array keep their own.
  /// </summary>
  public virtual void Color() {
    if (index % 2 == 0) {
      for (int i = 0; i < alternateMaterialParts.Length; i++) {
        if (i < alternateMaterials.Length) {
          alternateMaterialParts[i].GetComponent<Renderer>().material = alternateMaterials[i];
        }
      }
    }
  }
  
  ////////////////////////////////////////
  ///            Accessors
  ////////////////////////////////////////

  public void SetIndex(int ind) {
    index = ind;
  }

  public int Index() {
    return index;
  }

  public float SurfaceHeight() {
    // Top face of the slice, using the scale captured in Awake: at y 0 with a y scale of 1 this is
    // 0.5, the height at which obstacles and fences are placed.
    return transform.position.y + physicalScale.y * 0.5f;
  }

  /// <summary>
  /// Returns a fresh copy of the first ten entries, so callers can't change the slice's own array.
  /// </summary>
  public bool[] Walkability() {
    bool[] copy = new bool[10];
    for (int i = 0; i < 10; i++) {
      copy[i] = walkability[i];
    }
    return copy;
  }

  /// <summary>
  /// Sets both the current and previous traversability element by element over the shorter of the
  /// two lengths.
  /// </summary>
  public void CopyTraversability(bool[] t) {
    for (int i = 0; i < traversability.Length && i < t.Length; i++) {
      traversability[i] = t[i];
      previousTraversability[i] = t[i];
    }
  }

  /// <summary>
  /// Marks spaces traversable so that each run of true spaces in t keeps at least one open space
  /// here. t becomes previousTraversability only when its length matches, and the array itself is
  /// kept rather than a copy.
  /// </summary>
  public void SetTraversability(bool[] t) {
    if (t.Length == previousTraversability.Length) {
      previousTraversability = t;
    }
    // Compute a list of regions separated by false spaces
    List<ContiguousRegion> regions = new List<ContiguousRegion>();
    ContiguousRegion current = null;
    for (int i = 0; i < t.Length; i++) {
      if (t[i]) {
        if (current == null) {
          current = new ContiguousRegion(i, i);
        }
        current.end = i;
        // A run reaching the last space has no false after it to close it, so it is closed here.
        if (i == t.Length - 1) {
          regions.Add(current);
          current = null;
        }
      }
      else {
        if (current != null) {
          regions.Add(current);
          current = null;
        }
      }
    }

    // Randomly select from the regions, building to a minimum walkability
    int spacesRemaining = minimumTraversability;
    // Each region is drawn once, in random order. A region gets one space unless fewer regions
    // remain than spaces still needed; then it gets enough that the rest can add one each. With 2
    // regions and 3 needed, the first gets 3 - 2 + 1 = 2 and the last gets 1. If the first region
    // is only one space long, it gives 1 and the last is asked for 2. Spaces are only ever set
    // true here, never cleared.
    while (regions.Count > 0) {
      int spaces = regions.Count < spacesRemaining
                 ? spacesRemaining - regions.Count + 1
                 : 1;
      ContiguousRegion region = regions[Random.Range(0, regions.Count)];
      List<int> indices = region.RandomIndices(spaces);
      foreach (int i in indices) {
        traversability[i] = true;
        spacesRemaining--;
      }
      regions.Remove(region);
    }
  }

  /// <summary>
  /// Every space counts as reachable, so obstacle placers that skip traversable spaces place
  /// nothing inside the row.
  /// </summary>
  public void SetFullyTraversable() {
    for (int i = 0; i < traversability.Length; i++) {
      traversability[i] = true;
    }
  }

  /// <summary>
  /// Returns a fresh copy of the first ten entries.
  /// </summary>
  public bool[] Traversability() {
    bool[] copy = new bool[10];
    for (int i = 0; i < 10; i++) {
      copy[i] = traversability[i];
    }
    return copy;
  }
  
  /// <summary>
  /// First adds spaces that are both walkable here and traversable in the previous row, then
  /// rebuilds the array. Each traversable space stays set and spreads left and right through
  /// consecutive walkable spaces, stopping at the first unwalkable one. With walkability T T F T T
  /// T and only space 4 traversable, the result is spaces 3, 4 and 5. A traversable space that is
  /// itself unwalkable stays set and still spreads into walkable neighbours.
  /// </summary>
  public void ComputeTraversability() {
    for (int i = 0; i < traversability.Length; i++) {
      traversability[i] |= walkability[i] && previousTraversability[i];
    }
    bool[] newTraversability = new bool[traversability.Length];
    for (int i = 0; i < traversability.Length; i++) {
      newTraversability[i] = false;
    }
    for (int i = 0; i < traversability.Length; i++) {
      if (traversability[i]) {
        newTraversability[i] = true;
        for (int l = i - 1; l >= 0; l--) {
          if (walkability[l]) {
            newTraversability[l] = true;
          }
          else {
            break;
          }
        }
        for (int r = i + 1; r < newTraversability.Length; r++) {
          if (walkability[r]) {
            newTraversability[r] = true;
          }
          else {
            break;
          }
        }
      }
    }
    // The field now refers to a new array, so arrays taken earlier from the public field no longer
    // follow it.
    traversability = newTraversability;
  }
  
  /// <summary>
  /// Positions outside the row count as not walkable; subclasses may override this.
  /// </summary>
  public virtual bool WalkableAt(int x) {
    if (x < 0 || x >= walkability.Length) {
      return false;
    }
    return walkability[x];
  }
  
  public virtual void SetWalkability(int x, bool val) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    walkability[x] = val;
  }
  
  public bool DeathAt(int x) {
    if (x < 0 || x >= walkability.Length) {
      return false;
    }
    return death[x];
  }
  
  /// <summary>
  /// Base slices have no floaters; subclasses override this.
  /// </summary>
  public virtual Floater FloaterAt(float x) {
    return null;
  }
  
  /// <summary>
  /// Compares world x positions, returning the first listed enemy within half a unit of x, or null
  /// if none is.
  /// </summary>
  public Enemy EnemyAt(float x) {
    foreach (Enemy e in enemies) {
      if (Mathf.Abs(x - e.transform.position.x) < 0.5f) {
        return e;
      }
    }
    return null;
  }

  // Returns true if the space was unclaimed, and is now claimed
  public bool Claim(int x) {
    // Positions outside the row fail, and so does an unwalkable space, as the next check shows.
    if (x < 0 || x >= claims.Length) {
      return false;
    }
    if (claims[x] || !walkability[x]) {
      // Can't claim an already claimed space
      return false;
    }
    claims[x] = true;
    return true;
  }

  public void Unclaim(int x) {
    if (x < 0 || x >= claims.Length) {
      return;
    }
    claims[x] = false;
  }
  
  public void AddEnemy(Enemy e) {
    // Adding the same enemy twice keeps a single entry.
    if (!enemies.Contains(e)) {
      enemies.Add(e);
    }
  }
  
  public void RemoveEnemy(Enemy e) {
    enemies.Remove(e);
  }
  
  ////////////////////////////////////////
  ///            Initializer
  ////////////////////////////////////////
  
  // Use this for initialization
  void Awake () {
	  // Runs when the slice is instantiated, so the arrays exist before a factory sets the index
	  // and places objects. Every space starts walkable, not traversable, not deadly and
	  // unclaimed.
	  physicalScale = transform.localScale;
	  walkability = new bool[10];
    traversability = new bool[10];
    previousTraversability = new bool[10];
    death = new bool[10];
    claims = new bool[10];
    for (int i = 0; i < walkability.Length; i++) {
      walkability[i] = true;
      traversability[i] = false;
      death[i] = false;
      claims[i] = false;
    }
    enemies = new List<Enemy>();
  }
  
  protected virtual void OnDestroy() {
    foreach (Enemy e in enemies) {
      // Skips entries whose objects were already destroyed elsewhere.
      if (e != null) {
        Destroy(e.gameObject);  // Make sure enemies go down with ship
      }
    }
  }
 
  ////////////////////////////////////////
  ///            Populators
  ////////////////////////////////////////
  
  protected void addPickup(bool forceWeapon) {
    // Puts one pickup on a random walkable space, shifting it by the space number on x and the
    // slice index on z. It marks that space traversable, so later interior obstacles, which skip
    // traversable spaces, keep it open. Does nothing if no space is walkable.
    List<int> choices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i]) {
        choices.Add(i);
      }
    }
    if (choices.Count > 0) {
      int choice = choices[Random.Range(0, choices.Count)];
      Pickup p = forceWeapon
               ? Pickup.CreateWeapon()
               : Pickup.CreateRandom();
      p.transform.position += Vector3.right * choice;
      p.transform.position += Vector3.forward * index;
      traversability[choice] = true;
    }
  }
  
  /// <summary>
  /// Spawns up to numZombies zombies on distinct random walkable spaces; with fewer walkable spaces
  /// it spawns one per space.
  /// </summary>
  protected void makeZombies(int numZombies) {
    List<int> choices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i]) {
        choices.Add(i);
      }
    }
    while (choices.Count > 0 && numZombies > 0) {
      int choice = choices[Random.Range(0, choices.Count)];
      Zombie.Create(this, choice);
      choices.Remove(choice);
      numZombies--;
    }
  }

  /// <summary>
  /// Places outer obstacles off the row on each chosen side. Without skipBorder they go at -5..-1
  /// and 10..14; with it, at -5..-2 and 11..14. That leaves -1 and 10 free, the positions exterior
  /// fencing uses.
  /// </summary>
  protected void makeExterior(bool skipBorder, bool left = true, bool right = true) {
    int end = 10;
    int start = 0;
    if (skipBorder) {
      end += 1;
      start -= 1;
    }
    if (left) {
      for (int i = -5; i < start; ++i) {
        createObstacle(i);
      }
    }
    if (right) {
      for (int i = end; i < 10 + 5; ++i) {
        if (!skipBorder || (i != 0 && i != walkability.Length - 1)) {
          createObstacle(i);
        }
      }
    }
  }

  /// <summary>
  /// Candidates are walkable spaces not yet traversable, leaving out spaces 0 and 9 when skipBorder
  /// is set. Up to numObstacles distinct candidates get an obstacle, each given a random quarter
  /// turn when rotate is set.
  /// </summary>
  protected void makeInterior(int numObstacles, bool skipBorder, bool rotate = false) {
    List<int> choices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (skipBorder && (i == 0 || i == walkability.Length - 1)) {
        continue;
      }
      if (walkability[i] && !traversability[i]) {
        choices.Add(i);
      }
    }
    while (choices.Count > 0 && numObstacles > 0) {
      int choice = choices[Random.Range(0, choices.Count)];
      createObstacle(choice, rotate ? Random.Range(0, 4) : 0);
      choices.Remove(choice);
      numObstacles--;
    }
  }
  
  /// <summary>
  /// Fences span spaces 0..9, or -1..10 when exterior is set; a mask needs one entry per spanned
  /// position (12 when exterior). Entrance and Exit fence every space but the middle two (4 and 5),
  /// using prefabs 1 to 4 for the ends when at least five fence prefabs exist. Interior fences only
  /// the two ends, turned outward, and left and right affect only Interior. Nothing happens without
  /// fence prefabs.
  /// </summary>
  protected void makeFencing(
      FencingType fencingType, bool exterior = true,
      bool[] mask = null, bool left = true, bool right = true) {
    if (fencePrefabs.Length == 0) {
      return;
    }
    int start = 0;
    int end = walkability.Length;
    if (exterior) {
      start--;
      end++;
    }

    switch (fencingType) {
    case FencingType.Entrance:
      if (fencePrefabs.Length >= 5) {
        for (int i = start; i < end; i++) {
          // mask is indexed from start, which is -1 when exterior is true, so it holds one entry
          // for each fenced position.
          if (mask != null && !mask[i - start]) {
            continue;
          }
          if (i == start) {
            createFenceObstacle(i, 1, 0);
          }
          else if (i == end - 1) {
            createFenceObstacle(i, 2, 0);
          }
          else if (i != walkability.Length / 2 - 1 &&
                   i != walkability.Length / 2) {
            // Middle pieces of a five-prefab entrance use prefab 0 turned 180 degrees.
            createFenceObstacle(i, 0, 2);
          }
        }
      }
      else {
        for (int i = start; i < end; i++) {
          if (mask != null && !mask[i - start]) {
            continue;
          }
          if (i != walkability.Length / 2 - 1 &&
              i != walkability.Length / 2) {
            createFenceObstacle(i, 0, 0);
          }
          else {
            // With fewer prefabs, the entrance's open middle spaces are also marked traversable.
            traversability[i] = true;
          }
        }
      }
      break;
    case FencingType.Exit:
      if (fencePrefabs.Length >= 5) {
        for (int i = start; i < end; i++) {
          if (mask != null && !mask[i - start]) {
            continue;
          }
          if (i == start) {
            createFenceObstacle(i, 3, 0);
          }
          else if (i == end - 1) {
            createFenceObstacle(i, 4, 0);
          }
          else if (i != walkability.Length / 2 - 1 &&
                   i != walkability.Length / 2) {
            createFenceObstacle(i, 0, 0);
          }
          else {
            // The open middle spaces of a five-prefab exit become traversable.
            traversability[i] = true;
          }
        }
      }
      else {
        for (int i = start; i < end; i++) {
          if (mask != null && !mask[i - start]) {
            continue;
          }
          if (i != walkability.Length / 2 - 1 &&
              i != walkability.Length / 2) {
            createFenceObstacle(i, 0, 0);
          }
        }
      }
      break;
    case FencingType.Interior:
      // mask[0] is the start position and mask[end-1-start] the last, matching the indexing of the
      // loops above.
      if (mask == null || mask[0]) {
        if (left) {
          createFenceObstacle(start, 0, -1);
        }
      }
      if (mask == null || mask[end-1-start]) {
        if (right) {
          createFenceObstacle(end-1, 0, 1);
        }
      }
      break;
    }
  }

  // Auto- 90 deg rotation capabilities
  // ind = index of fencePrefab
  protected void createFenceObstacle(int x, int ind, int rot) {
    // A fence inside the row is placed only on a walkable space, which then becomes unwalkable and
    // untraversable; positions outside 0..9 are always fenced. rot counts quarter turns about y,
    // so -1 gives -90 degrees. An out-of-range prefab index places nothing.
    if (ind >= fencePrefabs.Length) {
      return;
    }
    if (x >= 0 && x < walkability.Length) {
      if (!walkability[x]) {
        return;
      }
    }
    GameObject newFence = Instantiate(fencePrefabs[ind]) as GameObject;
    newFence.transform.Rotate(0f, rot * 90, 0f);
    newFence.transform.position += new Vector3(x, SurfaceHeight(), index);  
    newFence.transform.parent = this.transform;
    if (x >= 0 && x < walkability.Length) {
      walkability[x] = false;
      traversability[x] = false;
    }
  }

  // Dynamic walls
  // ind = index of specialPrefab
  // rot = 0..3
  // mirrored: true for the right wall, false for the left wall
  protected void createSpecialObstacle(int x, int ind, int rot, bool mirrored = false) {
    // Works like createFenceObstacle, but inside the row it also refuses spaces already
    // traversable. Mirroring negates the x scale before rotating.
    if (ind >= specialPrefabs.Length) {
      return;
    }
    if (x >= 0 && x < walkability.Length) {
      if (!walkability[x] || traversability[x]) {
        return;
      }
    }
    GameObject newObstacle = Instantiate(specialPrefabs[ind]) as GameObject;
    if (mirrored) {
      newObstacle.transform.localScale = new Vector3(
        -newObstacle.transform.localScale.x,
        newObstacle.transform.localScale.y,
        newObstacle.transform.localScale.z);
    }
    newObstacle.transform.Rotate(0f, rot * 90, 0f);
    newObstacle.transform.position += new Vector3(x, SurfaceHeight(), index);  
    newObstacle.transform.parent = this.transform;
    if (x >= 0 && x < walkability.Length) {
      walkability[x] = false;
      traversability[x] = false;
    }
  }
  
  // Auto-90 deg rotation capabilities
  protected void createObstacle(int x, int rot = 0) {
    // Spaces inside the row draw from innerPrefabs, others from outerPrefabs. The pick is
    // weighted: with weights 3 and 1 the roll is 0..3, rolls 0 to 2 pick the first and 3 the
    // second. Inner prefabs marked unique are excluded once spawned on this slice. With zero total
    // weight, target stays -1 and nothing is placed. Only walkability is cleared afterward.
    if (usedUniqueIndices == null) {
      usedUniqueIndices = new List<int>();
    }
    ProbabilisticPrefab[] prefabs;
    if (x >= 0 && x < walkability.Length) {
      prefabs = innerPrefabs;
    }
    else {
      prefabs = outerPrefabs;
    }
    if (prefabs.Length == 0) {
      return;
    }
    // For spaces 1 to 9, unwalkable or traversable ones are left alone.
    if (x > 0 && x < walkability.Length) {
      if (!walkability[x] || traversability[x]) {
        return;
      }
    }
    int sumWeights = 0;
    for (int i = 0; i < prefabs.Length; i++) {
      if (usedUniqueIndices.Contains(i) && prefabs == innerPrefabs) continue;
      sumWeights += prefabs[i].weight;
    }
    int roll = Random.Range(0, sumWeights);
    int target = -1;
    sumWeights = 0;
    for (int i = 0; i < prefabs.Length; i++) {
      if (usedUniqueIndices.Contains(i) && prefabs == innerPrefabs) continue;
      sumWeights += prefabs[i].weight;
      if (roll < sumWeights) {
        target = i;
        break;
      }
    }
    if (target == -1) {
      return;
    }
    GameObject newObstacle = Instantiate(prefabs[target].prefab) as GameObject;
    newObstacle.transform.position += new Vector3(x, SurfaceHeight(), index);
    newObstacle.transform.Rotate(0f, 90 * rot, 0f);
    newObstacle.transform.parent = this.transform;
    if (prefabs[target].unique && prefabs == innerPrefabs) {
      usedUniqueIndices.Add(target);
    }
    if (x >= 0 && x < walkability.Length) {
      walkability[x] = false;
    }
  }

  // Handle zombie and pickup spawning
  protected virtual void Populate (int minZombies = 0, int maxZombies = 1,
                                   bool forceWeapon = false, int pickupPos = -1) {
    // Zombies appear only past index 2: every slice from index 26 on rolls them, and before that
    // half do, with a count drawn uniformly from minZombies to maxZombies inclusive. A pickup
    // comes with forceWeapon, or with a 1-in-4 chance once the shared counter reaches 6; otherwise
    // the counter grows by one.
    if (index > 2) {
      if (index > 25 || Random.Range(0, 2) == 0) {
        makeZombies(Random.Range(minZombies, maxZombies + 1));
      }
    }
    if ((Random.Range(0, 4) == 0 && spacesSincePickup >= minPickupSpacing) || forceWeapon) {
      addPickup(forceWeapon);
      spacesSincePickup = 0;
    }
    else {
      spacesSincePickup++;
    }
  }

  /// <summary>
  /// Places a pistol on space x only if it is in range and walkable, and marks that space
  /// traversable.
  /// </summary>
  protected void AddPistol(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Pickup p = Pickup.CreatePistol();
      p.transform.position += Vector3.right * x;
      p.transform.position += Vector3.forward * index;
      traversability[x] = true;
    }
  }
  
  /// <summary>
  /// Same rule as AddPistol, placing an RPG.
  /// </summary>
  protected void AddRPG(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Pickup p = Pickup.CreateRPG();
      p.transform.position += Vector3.right * x;
      p.transform.position += Vector3.forward * index;
      traversability[x] = true;
    }
  }
  
  /// <summary>
  /// Spawns a zombie on x only if x is in range and walkable.
  /// </summary>
  protected void AddZombie(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Zombie.Create(this, x);
    }
  }
  
  /// <summary>
  /// Spawns a zombie tied to a top score on x, only if x is in range and walkable.
  /// </summary>
  protected void AddScoreZombie(int x, GameServiceManager.TopScore ts) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Zombie.CreateScoreZombie(this, x, ts);
    }
  }
  
  /// <summary>
  /// Places a coin like AddPistol does, but leaves traversability unchanged.
  /// </summary>
  protected void AddCoin(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Pickup p = Pickup.CreateCoin();
      p.transform.position += Vector3.right * x;
      p.transform.position += Vector3.forward * index;
    }
  }
  
  /// <summary>
  /// Gives each non-null top score for this slice's index its own random walkable space, stopping
  /// once spaces run out.
  /// </summary>
  protected void AddScoreZombies(List<GameServiceManager.TopScore> topScores) {
    List<int> choices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i]) {
        choices.Add(i);
      }
    }
    
    List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
    foreach (GameServiceManager.TopScore ts in scores) {
      // could be null for highscore zombies
      if (ts != null) {
        if (choices.Count > 0) {
          int choice = choices[Random.Range(0, choices.Count)];
          AddScoreZombie(choice, ts);
          choices.Remove(choice);
        }
        else {
          // Not enough space anymore
          return;
        }
      }
    }
  }

  /// <summary>
  /// Inclusive start and end of a run of true spaces.
  /// </summary>
  public class ContiguousRegion {
    public int start;
    public int end;

    public ContiguousRegion(int start, int end) {
      this.start = start;
      this.end = end;
    }

    /// <summary>
    /// Returns up to numIndices distinct positions from start to end inclusive, in random order. A
    /// two-space region asked for 3 gives both spaces, and zero or less gives an empty list.
    /// </summary>
    public List<int> RandomIndices(int numIndices) {
      List<int> choices = new List<int>();
      List<int> picked = new List<int>();
      
      for (int i = start; i < end + 1; i++) {
        choices.Add(i);
      }
      while (choices.Count > 0 && numIndices > 0) {
        int choice = choices[Random.Range(0, choices.Count)];
        picked.Add(choice);
        choices.Remove(choice);
        numIndices--;
      }
      return picked;
    }
  }
}
