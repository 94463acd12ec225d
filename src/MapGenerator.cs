/*
 * Builds and scrolls a level made of slices kept in a fixed window of 20, creating new slices
 * ahead and destroying old ones behind. StartMap picks a starting zone and fills the window.
 * UpdateProgress then shifts it one slice at a time as progress approaches the last slice. Each
 * new slice comes from the current Zone, which queues slice types in ChooseNextSlices, hands them
 * out one at a time in MakeNextSlice, and turns each into an object through sliceTypeToSlice and
 * the static builder classes. When a zone runs dry, MakeNextZone picks a different zone type; the
 * static lastSlice and lastChosenSliceType carry continuity across zone boundaries. StartMap must
 * run before SliceAt, SliceAtIndex or UpdateProgress, because the slice array does not exist until
 * then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene component holding the live slice window and the zone that produces new slices; other code
/// reaches it through the static Instance property.
/// </summary>
public class MapGenerator : MonoBehaviour
{
	public UnityEngine.Object[] slicePrefabs;
	/// <summary>
	/// When set, StartZone picks the tutorial zone even if GameData.hasDoneTutorial is already
	/// nonzero.
	/// </summary>
	public bool forceTutorial;

	/// <summary>
	/// Ordered from back to front: slots 0 to 19 hold consecutive slices, with the newest in the
	/// last slot. The array stays null until StartMap runs.
	/// </summary>
	private Slice[] slices;
	private bool lastWaterDirection;
	private int lastRoadDir;

	private int roads;
	private int waters;

	/// <summary>
	/// Reset to None by Zone.StartZone whenever a map starts; the code here writes it nowhere else.
	/// </summary>
	public static SoundscapeType lastSoundscape = SoundscapeType.None;

	/// <summary>
	/// Cached by the Instance getter; while no MapGenerator is found it stays null, and every
	/// access searches the scene again.
	/// </summary>
	private static MapGenerator _instance;
	public static MapGenerator Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MapGenerator>();
			}
			return _instance;	
		}
	}

	/// <summary>
	/// One value per kind of slice, grouped by zone. ChooseNextSlices queues these values, and
	/// sliceTypeToSlice maps each of them to a builder call.
	/// </summary>
	enum SliceType
	{
		Graveyard_Grass,
		Graveyard_Fencing,
		Graveyard_Blank,
		Graveyard_Blank_Gun,
		Graveyard_MausBorder,
		Graveyard_Mausoleum,

		Woods_Grass,
		Woods_Camp,
		Woods_Stream,
		Woods_Poles,

		Town_Entrance,
		Town_CarsAndBarrels,
		Town_StreetLights,
		Town_Hydrant,
		Town_Park_Swings,
		Town_Park_Blank,
		Town_Park_Buffer,
		Town_Blank,
		Town_Station_Blank,
		Town_GasStation,
		Town_Poles,
		Town_Barrel_Buildings,
		Town_RollingBarrels,

		Prison_Blank,
		Prison_Entrance,
		Prison_Exit,
		Prison_Interior,

		Road_Parked,
		Road_Emergency,
		Road_Regular,

		Tutorial_CenterPath,
		Tutorial_SecondPath_Exit,
		Tutorial_SecondPath,
		Tutorial_SecondPath_Blockage,
		Tutorial_SecondPath_Zombie,
		Tutorial_FirstKink,
		Tutorial_FirstKink_Pre,
		Tutorial_FirstKink_Post,
		Tutorial_SecondKink,
		Tutorial_SecondKink_Pre,
		Tutorial_SecondKink_Post,
		Tutorial_FirstPath,
		Tutorial_FirstPath_Pistol,
		Tutorial_Sparse,
		Tutorial_Sparse_Zombies,
		Tutorial_Blank,

		Clearing,

		Tesla_Blank,
		Tesla_Entrance,
		Tesla_Exit,
		Tesla_Interior,
		Tesla_Tesla_1,
		Tesla_Tesla_2,
		Tesla_Interior_Blank
	}

	/// <summary>
	/// Starts a new map: drops the old array reference, asks Zone.StartZone for the first zone
	/// (tutorial or clearing), and builds all 20 slices in order. Zones change inside makeNextSlice
	/// whenever the current one runs out.
	/// </summary>
	public int StartMap()
	{
		slices = new Slice[20];
        currentZone = Zone.StartZone();
		// Coverage starts at -8 and goes up by one per slice, so the 20 initial slices get
		// coverage -8 through 11.
		int cov = -8;
		for (int i = 0; i < slices.Length; i++)
		{
			slices[i] = makeNextSlice(cov++, i);
		}
		// The result is always the constant 8, whatever slices were built.
		return 8;
	}

	/// <summary>
	/// Finds the live slice whose Index() equals z rounded to the nearest integer, by a linear scan
	/// of all 20 slots. It returns null when no slice in the window has that index, for example
	/// once z has fallen behind the destroyed front slices.
	/// </summary>
	public Slice SliceAt(float z)
	{
		// For example, z = 3.4 rounds to 3; Unity's Mathf.Round sends exact halves to the even
		// neighbour, so 2.5 gives 2.
		int ind = (int)Mathf.Round(z);
		foreach (Slice slice in slices)
		{
			if (slice.Index() == ind)
            {
                return slice;
            }
		}
		return null;
	}

    /// <summary>
    /// Looks up by position in the window (0 = oldest), not by Index(). Out-of-range positions give
    /// null instead of throwing.
    /// </summary>
    public Slice SliceAtIndex(int ind)
    {
        if (ind < 0 || ind >= slices.Length)
        {
            return null;
        }
        return slices[ind];
    }

	/// <summary>
	/// Advances the window by at most one slice per call. When the last slice's Index() is less
	/// than 10 ahead of progress, the front slice is destroyed, the others shift down, and a new
	/// slice is appended. The caller can tell from the result whether a shift happened.
	/// </summary>
	public int UpdateProgress(int progress)
	{
		int curInd = slices[slices.Length - 1].Index();
		// Example: last Index() 11 with progress 2 gives 9 < 10, so a shift happens; with progress
		// 1 the gap is exactly 10 and nothing changes.
		if (curInd - progress < 10)
		{
			// The front GameObject must be destroyed before the shift loop, because the loop
			// overwrites slot 0 and the last reference to it would be lost.
			Destroy(slices[0].gameObject);
			for (int i = 0; i < slices.Length - 1; i++)
			{
				slices[i] = slices[i + 1];
			}
			// The new slice gets coverage one past the old last slice's Index(), so coverage keeps
			// counting up from where the window ended.
			slices[slices.Length - 1] = makeNextSlice(curInd + 1, slices.Length - 1);
			// Called after the shift, so the camera's minimum z follows the index of the new
			// oldest slice.
			CameraFollow.IncreaseMinZ(slices[0].Index());
			// -1 signals that one slice was recycled this call; 0 means the window was left as it
			// was.
			return -1;
		}
		return 0;
	}

    /// <summary>
    /// The zone currently producing slices; StartMap sets it first and makeNextSlice replaces it.
    /// </summary>
    private Zone currentZone;

    /// <summary>
    /// Asks the current zone for a slice. If the zone is used up it returns null, so a follow-on
    /// zone is chosen and asked instead. A freshly built zone has positive length and an empty
    /// queue, so its first call goes through ChooseNextSlices.
    /// </summary>
    private Slice makeNextSlice(int coverage, int ind)
    {
        Slice nextSlice = currentZone.MakeNextSlice(coverage);
        if (nextSlice == null)
        {
            currentZone = currentZone.MakeNextZone(coverage);
            nextSlice = currentZone.MakeNextSlice(coverage);
        }
        return nextSlice;
    }

    /// <summary>
    /// One stretch of level of a single type. length counts slices still to be chosen, progress
    /// counts those already chosen, and pendingSliceTypes buffers chosen types that are not yet
    /// built. The zone is finished only when length is at or below zero and the queue is empty.
    /// </summary>
    class Zone
    {
        private enum ZoneType
        {
            Graveyard,
            Woods,
            Town,
            Prison,
            Tutorial,
            Clearing,
            Tesla
        }

        private ZoneType zoneType;

        /// <summary>
        /// Decremented once for each slice type queued; a multi-slice group takes its full size at
        /// once.
        /// </summary>
        private int length;
        /// <summary>
        /// The starting length, kept unchanged; Tesla uses it to place its coil group near the
        /// middle.
        /// </summary>
        private int totalLength;
        /// <summary>
        /// Counts slice types queued so far; several zone types use progress 0, 1 and 2 to place
        /// their entrance slices.
        /// </summary>
        private int progress;
        /// <summary>
        /// FIFO queue: ChooseNextSlices appends to it and MakeNextSlice removes from the front.
        /// </summary>
        private List<SliceType> pendingSliceTypes;
        /// <summary>
        /// Limits a zone to one mausoleum (graveyard) or one gas station (town).
        /// </summary>
        private bool hasFeatureSlice = false;

        /// <summary>
        /// Static so that the choice made at the end of one zone still guides the next. For
        /// example, a town ending on a road keeps Woods from picking a stream or emergency road
        /// first.
        /// </summary>
        private static SliceType lastChosenSliceType;
        /// <summary>
        /// The most recently built slice from any zone; its Traversability() is passed to the next
        /// builder, including across zone changes.
        /// </summary>
        private static Slice     lastSlice;

        /// <summary>
        /// Picks the first zone of a map and resets lastSoundscape. A player who has not done the
        /// tutorial, or forceTutorial, gets the tutorial and is marked as having done it; otherwise
        /// the map opens with a 12-slice clearing.
        /// </summary>
        public static Zone StartZone()
        {
            lastSoundscape = SoundscapeType.None;
            if (GameData.hasDoneTutorial == 0 || Instance.forceTutorial)
            {
                GameData.hasDoneTutorial = 1;
                return TutorialZone();
            }
            else
            {
                Zone zone = new Zone();
                zone.zoneType = ZoneType.Clearing;
                zone.length = 12;
                zone.totalLength = zone.length;
                zone.progress = 0;
                zone.pendingSliceTypes = new List<SliceType>();

                // Only the clearing start resets Road.lastRoadIndex; the tutorial path leaves it
                // as it was.
                Road.lastRoadIndex = -100;

                return zone;
            }
        }

        /// <summary>
        /// Clearing zones built here last 6 to 12 slices; Unity's integer Random.Range excludes its
        /// upper bound.
        /// </summary>
        public static Zone ClearingZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Clearing;
            zone.length = UnityEngine.Random.Range(6, 13);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// The length of 100 is never counted down: the Tutorial case of ChooseNextSlices queues
        /// its fixed script and sets length to 0.
        /// </summary>
        public static Zone TutorialZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Tutorial;
            zone.length = 100;
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// Graveyards last 10 to 20 slices.
        /// </summary>
        public static Zone GraveyardZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Graveyard;
            zone.length = UnityEngine.Random.Range(10, 21);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// Woods last 25 to 40 slices.
        /// </summary>
        public static Zone WoodsZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Woods;
            zone.length = UnityEngine.Random.Range(25, 41);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// Towns last 20 to 40 slices.
        /// </summary>
        public static Zone TownZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Town;
            zone.length = UnityEngine.Random.Range(20, 41);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            zone.hasFeatureSlice = false;
            return zone;
        }

        /// <summary>
        /// Prisons last 16 to 25 slices; the full length is later passed to Prison.SetLength.
        /// </summary>
        public static Zone PrisonZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Prison;
            zone.length = UnityEngine.Random.Range(16, 26);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// Builds the Tesla zone, 15 to 20 slices long.
        /// </summary>
        public static Zone SpecialZone()
        {
            Zone zone = new Zone();
            zone.zoneType = ZoneType.Tesla;
            zone.length = UnityEngine.Random.Range(15, 21);
            zone.totalLength = zone.length;
            zone.progress = 0;
            zone.pendingSliceTypes = new List<SliceType>();
            return zone;
        }

        /// <summary>
        /// Appends one or more slice types to the queue according to zone type, lowers length and
        /// raises progress by the number queued, and records lastChosenSliceType, which later calls
        /// and later zones check. Groups are queued in one call so that they are never split.
        /// </summary>
        public void ChooseNextSlices()
        {
            // Drawn once per call and shared by all the threshold checks below; the float overload
            // of Random.Range can return both 0 and 1.
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            switch (zoneType)
            {
                case ZoneType.Graveyard:
                    // Graveyard layout for a length-10 zone: blank with gun, fencing, grass or a
                    // mausoleum group in the middle, then blank, fencing, blank as length reaches
                    // 3, 2 and 1. The order of these checks sets those fixed positions.
                    if (progress == 1 || length == 2)
                    {
                        pendingSliceTypes.Add(SliceType.Graveyard_Fencing);
                        lastChosenSliceType = SliceType.Graveyard_Fencing;
                        length--;
                        progress++;
                    }
                    else if (progress == 0)
                    {
                        pendingSliceTypes.Add(SliceType.Graveyard_Blank_Gun);
                        // The gun variant is recorded as a plain blank in lastChosenSliceType.
                        lastChosenSliceType = SliceType.Graveyard_Blank;
                        length--;
                        progress++;
                    }
                    else if (length == 1 || length == 3)
                    {
                        pendingSliceTypes.Add(SliceType.Graveyard_Blank);
                        lastChosenSliceType = SliceType.Graveyard_Blank;
                        length--;
                        progress++;
                    }
                    else if (rand < 0.02f && length >= 8 && !hasFeatureSlice)
                    {
                        Graveyard.PickMausoleumPosition();
                        pendingSliceTypes.Add(SliceType.Graveyard_Blank);
                        pendingSliceTypes.Add(SliceType.Graveyard_MausBorder);
                        pendingSliceTypes.Add(SliceType.Graveyard_Mausoleum);
                        pendingSliceTypes.Add(SliceType.Graveyard_MausBorder);
                        pendingSliceTypes.Add(SliceType.Graveyard_Blank);
                        lastChosenSliceType = SliceType.Graveyard_Blank;
                        hasFeatureSlice = true;
                        length -= 5;
                        progress += 5;
                    }
                    else
                    {
                        pendingSliceTypes.Add(SliceType.Graveyard_Grass);
                        lastChosenSliceType = SliceType.Graveyard_Grass;
                        length--;
                        progress++;
                    }
                    break;
                case ZoneType.Woods:
                    // Grass is forced right after a stream run or an emergency road, so neither is
                    // ever chosen twice in a row. Otherwise rand below 0.6 (60%) also gives grass.
                    if (rand < 0.6f || lastChosenSliceType == SliceType.Woods_Stream ||
                        lastChosenSliceType == SliceType.Road_Emergency)
                    {
                        pendingSliceTypes.Add(SliceType.Woods_Grass);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Woods_Grass;
                    }
                    else if (rand < 0.625f)
                    {
                        pendingSliceTypes.Add(SliceType.Woods_Camp);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Woods_Camp;
                    }
                    else if (rand < 0.65f)
                    {
                        pendingSliceTypes.Add(SliceType.Road_Emergency);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Road_Emergency;
                    }
                    else if (rand < 0.85f)
                    {
                        // Run lengths 1 to 8 are passed to Probability.GetWeightedChoice together
                        // with their weights.
                        int runLength = Probability.GetWeightedChoice(new int[] { 1, 2, 3, 4, 5, 6, 7, 8 },
                            new int[] { 14, 20, 18, 12, 6, 2, 1, 1 });
                        // Water.numSameDir is reset at the start of every stream run.
                        Water.numSameDir = 0;
                        // The run is clamped to what is left of the zone: a run of 6 with length 4
                        // queues 4 streams and ends the zone.
                        for (int i = 0; i < runLength && length > 0; i++)
                        {
                            pendingSliceTypes.Add(SliceType.Woods_Stream);
                            length--;
                            progress++;
                        }
                        lastChosenSliceType = SliceType.Woods_Stream;
                    }
                    else
                    {
                        pendingSliceTypes.Add(SliceType.Woods_Poles);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Woods_Poles;
                    }
                    break;
                case ZoneType.Town:
                    // The first town slice is always the entrance.
                    if (progress == 0)
                    {
                        pendingSliceTypes.Add(SliceType.Town_Entrance);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Town_Entrance;
                    }
                    else if (rand < 0.4f || lastChosenSliceType == SliceType.Road_Emergency ||
                        lastChosenSliceType == SliceType.Road_Regular || lastChosenSliceType == SliceType.Road_Parked ||
                        Town.LeftBuilding() > 0 || Town.RightBuilding() > 0)
                    {
                        int left = Town.LeftBuilding();
                        int right = Town.RightBuilding();
                        // A free side has a 1-in-4 chance of starting a building: 4 slices on a
                        // coin flip if length >= 4, otherwise 2 if length >= 2. With length 1 the
                        // side stays 0.
                        if (left == 0 && UnityEngine.Random.Range(0, 4) == 0)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 0 && length >= 4)
                                left = 4;
                            else if (length >= 2)
                                left = 2;
                        }
                        if (right == 0 && UnityEngine.Random.Range(0, 4) == 0)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 0 && length >= 4)
                                right = 4;
                            else if (length >= 2)
                                right = 2;
                        }
                        Town.SetBuildings(left, right);
                        // Cars and barrels follow ordinary street slices. Right after a road, one
                        // of street lights, poles or hydrant is used instead, each with a
                        // one-in-three chance.
                        if (lastChosenSliceType != SliceType.Road_Emergency && 
                            lastChosenSliceType != SliceType.Road_Regular && 
                            lastChosenSliceType != SliceType.Road_Parked)
                        {
                            pendingSliceTypes.Add(SliceType.Town_CarsAndBarrels);
                            lastChosenSliceType = SliceType.Town_CarsAndBarrels;
                        }
                        else
                        {
                            int pick = UnityEngine.Random.Range(0, 3);
                            if (pick == 0)
                            {
                                pendingSliceTypes.Add(SliceType.Town_StreetLights);
                                lastChosenSliceType = SliceType.Town_StreetLights;
                            }
                            else if (pick == 1)
                            {
                                pendingSliceTypes.Add(SliceType.Town_Poles);
                                lastChosenSliceType = SliceType.Town_Poles;
                            }
                            else
                            {
                                pendingSliceTypes.Add(SliceType.Town_Hydrant);
                                lastChosenSliceType = SliceType.Town_Hydrant;
                            }
                        }
                        length--;
                        progress++;
                    }
                    else if (rand < 0.8f)
                    {
                        int runLength = UnityEngine.Random.Range(2, 4);
                        for (int i = 0; i < runLength && length > 0; i++)
                        {
                            int k = UnityEngine.Random.Range(0, 4);
                            if (k == 0)
                                pendingSliceTypes.Add(SliceType.Road_Parked);
                            else if (k == 1)
                                pendingSliceTypes.Add(SliceType.Road_Emergency);
                            else
                                pendingSliceTypes.Add(SliceType.Road_Regular);
                            length--;
                            progress++;
                        }
                        // The whole run is recorded as Road_Regular whatever its last slice was;
                        // the road checks above only test for any road type.
                        lastChosenSliceType = SliceType.Road_Regular;
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0 && !hasFeatureSlice && length >= 4)
                    {
                        Town.PickGasStationSide();
                        pendingSliceTypes.Add(SliceType.Town_Blank);
                        pendingSliceTypes.Add(SliceType.Town_Station_Blank);
                        pendingSliceTypes.Add(SliceType.Town_GasStation);
                        pendingSliceTypes.Add(SliceType.Town_Station_Blank);
                        lastChosenSliceType = SliceType.Town_Blank;
                        hasFeatureSlice = true;
                        length -= 4;
                        progress += 4;
                    }
                    else if (UnityEngine.Random.Range(0, 4) == 0 && length >= 5)
                    {
                        Park.SetObstacles();
                        pendingSliceTypes.Add(SliceType.Town_Park_Buffer);
                        pendingSliceTypes.Add(SliceType.Town_Park_Blank);
                        pendingSliceTypes.Add(SliceType.Town_Park_Swings);
                        pendingSliceTypes.Add(SliceType.Town_Park_Blank);
                        pendingSliceTypes.Add(SliceType.Town_Park_Buffer);
                        lastChosenSliceType = SliceType.Town_Park_Buffer;
                        length -= 5;
                        progress += 5;
                    }
                    else if (length >= 3)
                    {
                        pendingSliceTypes.Add(SliceType.Town_Barrel_Buildings);
                        pendingSliceTypes.Add(SliceType.Town_CarsAndBarrels);
                        pendingSliceTypes.Add(SliceType.Town_RollingBarrels);
                        lastChosenSliceType = SliceType.Town_Blank;
                        length -= 3;
                        progress += 3;
                    }
                    else
                    {
                        pendingSliceTypes.Add(SliceType.Town_CarsAndBarrels);
                        length--;
                        progress++;
                        lastChosenSliceType = SliceType.Town_CarsAndBarrels;
                    }
                    break;
                case ZoneType.Prison:
                    // Prisons queue exactly one slice per call. A length-16 prison gives blank,
                    // entrance, 12 interiors, exit, blank: the entrance at progress 1 and the exit
                    // at length 2.
                    if (progress == 0 || length == 1)
                    {
                        // Prison.SetLength is given the zone's full length once, on the first
                        // call, before any prison slice is built.
                        if (progress == 0)
                            Prison.SetLength(length);
                        pendingSliceTypes.Add(SliceType.Prison_Blank);
                        lastChosenSliceType = SliceType.Prison_Blank;
                    }
                    else if (progress == 1)
                    {
                        pendingSliceTypes.Add(SliceType.Prison_Entrance);
                        lastChosenSliceType = SliceType.Prison_Entrance;
                    }
                    else if (length == 2)
                    {
                        pendingSliceTypes.Add(SliceType.Prison_Exit);
                        lastChosenSliceType = SliceType.Prison_Exit;
                    }
                    else
                    {
                        pendingSliceTypes.Add(SliceType.Prison_Interior);
                        lastChosenSliceType = SliceType.Prison_Interior;
                    }
                    // Shared by every prison branch above, so each call uses exactly one slice.
                    length--;
                    progress++;
                    break;
                case ZoneType.Tesla:
                    // Tesla layout for totalLength 15: blank, entrance, interior blank, three
                    // interiors, the four-slice coil group at progress 6 (15 / 2 - 1 with integer
                    // division), two interiors, interior blank, exit, blank — 15 slices in all.
                    if (progress == 0 || length == 1)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Blank);
                        lastChosenSliceType = SliceType.Tesla_Blank;
                    }
                    else if (progress == 1)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Entrance);
                        lastChosenSliceType = SliceType.Tesla_Entrance;
                    }
                    else if (progress == 2)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Interior_Blank);
                        lastChosenSliceType = SliceType.Tesla_Interior_Blank;
                    }
                    else if (length == 3)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Interior_Blank);
                        lastChosenSliceType = SliceType.Tesla_Interior_Blank;
                    }
                    else if (length == 2)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Exit);
                        lastChosenSliceType = SliceType.Tesla_Exit;
                    }
                    else if (progress == totalLength / 2 - 1)
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Interior);
                        pendingSliceTypes.Add(SliceType.Tesla_Tesla_1);
                        pendingSliceTypes.Add(SliceType.Tesla_Tesla_2);
                        pendingSliceTypes.Add(SliceType.Tesla_Interior);
                        lastChosenSliceType = SliceType.Tesla_Interior;
                        // Subtracting 3 here plus the shared decrement below accounts for all four
                        // queued slices.
                        length -= 3;
                        progress += 3;
                    }
                    else
                    {
                        pendingSliceTypes.Add(SliceType.Tesla_Interior);
                        lastChosenSliceType = SliceType.Tesla_Interior;
                    }
                    length--;
                    progress++;
                    break;
                case ZoneType.Tutorial:
                    // The whole tutorial script, 25 slices, is queued in one call. Setting length
                    // to 0 ends the zone once the queue drains.
                    for (int i = 0; i < 10; i++)
                        pendingSliceTypes.Add(SliceType.Tutorial_CenterPath);
                    pendingSliceTypes.Add(SliceType.Tutorial_FirstKink_Pre);
                    pendingSliceTypes.Add(SliceType.Tutorial_FirstKink);
                    pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Pre);
                    pendingSliceTypes.Add(SliceType.Tutorial_SecondKink);
                    pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Post);
                    pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Zombie);
                    pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Exit);
                    pendingSliceTypes.Add(SliceType.Tutorial_Blank);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
                    // The tutorial ends on a stream slice and never updates lastChosenSliceType,
                    // so the following Woods zone sees whatever value was already stored.
                    pendingSliceTypes.Add(SliceType.Woods_Stream);
                    length = 0;
                    break;
                // Clearings queue one clearing slice per call until their length is used up.
                case ZoneType.Clearing:
                    pendingSliceTypes.Add(SliceType.Clearing);
                    lastChosenSliceType = SliceType.Clearing;
                    length--;
                    progress++;
                    break;
            }
        }

        /// <summary>
        /// Returns the next slice of this zone, or null once the zone is finished, which tells
        /// makeNextSlice to switch zones. Because length hits 0 only after the last group has been
        /// queued, a finished zone still hands out its queued slices before reporting null.
        /// </summary>
        public Slice MakeNextSlice(int coverage)
        {
            if (length <= 0 && pendingSliceTypes.Count == 0)
            {
                return null;
            }

            // The queue is refilled only when empty, so a queued group is built in full before new
            // choices are made.
            if (pendingSliceTypes.Count == 0)
            {
                ChooseNextSlices();
            }
            SliceType type = pendingSliceTypes[0];
            pendingSliceTypes.RemoveAt(0);

            // The very first slice ever built, with lastSlice still null, receives an empty
            // traversability array.
            Slice slice = sliceTypeToSlice(coverage, type, (lastSlice != null) ? lastSlice.Traversability() : new bool[] { });
            // Updated for every slice built, so the next builder, even in a new zone, sees this
            // slice's traversability.
            lastSlice = slice;

            return slice;
        }

        /// <summary>
        /// Chooses the zone that follows this one from a weighted table. None of the tables returns
        /// the same zone type as the current one.
        /// </summary>
        public Zone MakeNextZone(int coverage)
        {
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            switch (zoneType)
            {
                case ZoneType.Clearing:
                    // Values 0 to 19: woods 0–3, prison 4–7, town 8, 9, 10 and 12, graveyard
                    // 13–16, and the default (11 and 17–19) Tesla — four values out of 20 for
                    // each.
                    switch (UnityEngine.Random.Range(0, 20))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return WoodsZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return PrisonZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return TownZone();
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            return GraveyardZone();
                        default:
                            return SpecialZone();
                    }
                case ZoneType.Graveyard:
                    // Values 0 to 17: woods, prison and town four each, clearing two (13, 14), and
                    // the default (11, 15, 16, 17) Tesla, four.
                    switch (UnityEngine.Random.Range(0, 18))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return WoodsZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return PrisonZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return TownZone();
                        case 13:
                        case 14:
                            return ClearingZone();
                        default:
                            return SpecialZone();
                    }
                case ZoneType.Woods:
                    // Same weights as the graveyard table, with graveyard taking the slot that
                    // woods has there.
                    switch (UnityEngine.Random.Range(0, 18))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return GraveyardZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return PrisonZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return TownZone();
                        case 13:
                        case 14:
                            return ClearingZone();
                        default:
                            return SpecialZone();
                    }
                case ZoneType.Town:
                    // Same weights again, with graveyard taking the town slot.
                    switch (UnityEngine.Random.Range(0, 18))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return WoodsZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return PrisonZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return GraveyardZone();
                        case 13:
                        case 14:
                            return ClearingZone();
                        default:
                            return SpecialZone();
                    }
                case ZoneType.Prison:
                    // Same weights again, with graveyard taking the prison slot.
                    switch (UnityEngine.Random.Range(0, 18))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return WoodsZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return GraveyardZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return TownZone();
                        case 13:
                        case 14:
                            return ClearingZone();
                        default:
                            return SpecialZone();
                    }
                case ZoneType.Tutorial:
                    // The tutorial always hands over to a woods zone.
                    return WoodsZone();
                case ZoneType.Tesla:
                    // Values 0 to 18: woods, prison, town and graveyard four each, and the default
                    // (11, 17, 18) clearing three, so Tesla never follows Tesla.
                    switch (UnityEngine.Random.Range(0, 19))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            return WoodsZone();
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            return PrisonZone();
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                            return TownZone();
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            return GraveyardZone();
                        default:
                            return ClearingZone();
                    }
            }
            return WoodsZone();
        }

        /// <summary>
        /// Maps a queued slice type to its builder, passing on coverage and, for most builders, the
        /// previous slice's traversability. Left or right for roads and water is drawn here, at
        /// build time.
        /// </summary>
        private Slice sliceTypeToSlice(int coverage, SliceType sliceType, bool[] previousTraversability)
        {
            switch (sliceType)
            {
                case SliceType.Graveyard_Grass:
                    return Graveyard.CreateGraves(coverage, previousTraversability);
                case SliceType.Graveyard_Fencing:
                    return Graveyard.CreateGraveFencing(coverage, previousTraversability);
                case SliceType.Graveyard_Blank:
                    return Graveyard.CreateBlank(coverage, previousTraversability, false);
                case SliceType.Graveyard_Blank_Gun:
                    return Graveyard.CreateBlank(coverage, previousTraversability, true);
                case SliceType.Graveyard_MausBorder:
                    return Graveyard.CreateMausBorder(coverage, previousTraversability);
                case SliceType.Graveyard_Mausoleum:
                    return Graveyard.CreateMausoleum(coverage, previousTraversability);
                case SliceType.Woods_Grass:
                    return Woods.CreateWoods(coverage, previousTraversability);
                case SliceType.Woods_Camp:
                    return Woods.CreateCamp(coverage, previousTraversability);
                case SliceType.Woods_Stream:
                    // Stream slices at coverage 0 become plain woods, so no water slice is ever
                    // built at coverage 0.
                    if (coverage == 0)
                        return Woods.CreateWoods(coverage, previousTraversability);
                    return Water.Create(coverage, UnityEngine.Random.Range(0, 2) == 0, previousTraversability);
                case SliceType.Woods_Poles:
                    return Poles.CreateGrass(coverage, previousTraversability);
                case SliceType.Town_Entrance:
                    return Town.CreateEntrance(coverage, previousTraversability);
                case SliceType.Town_CarsAndBarrels:
                    return Town.CreateCarsAndBarrels(coverage, previousTraversability);
                case SliceType.Town_StreetLights:
                    return Town.CreateStreetLights(coverage, previousTraversability);
                case SliceType.Town_Hydrant:
                    return Town.CreateHydrant(coverage, previousTraversability);
                case SliceType.Town_Park_Swings:
                    return Park.CreateSwings(coverage, previousTraversability);
                case SliceType.Town_Park_Blank:
                    return Park.CreateBlank(coverage, previousTraversability);
                case SliceType.Town_Park_Buffer:
                    return Park.CreateBuffer(coverage, previousTraversability);
                case SliceType.Town_Barrel_Buildings:
                    return Town.CreateBarrelBuildings(coverage, previousTraversability);
                case SliceType.Town_RollingBarrels:
                    return Town.CreateRollingBarrels(coverage, previousTraversability);
                case SliceType.Road_Emergency:
                    // Emergency and regular roads get coverage and a random direction only,
                    // without the previous traversability; parked roads do receive it.
                    return Road.CreateEmergency(coverage, (UnityEngine.Random.Range(0, 2) == 0) ? RoadDirection.Left : RoadDirection.Right);
                case SliceType.Road_Regular:
                    return Road.CreateRegular(coverage, (UnityEngine.Random.Range(0, 2) == 0) ? RoadDirection.Left : RoadDirection.Right);
                case SliceType.Town_Station_Blank:
                    return Town.CreateBlank(coverage, true, previousTraversability);
                case SliceType.Town_Blank:
                    return Town.CreateBlank(coverage, false, previousTraversability);
                case SliceType.Town_GasStation:
                    return Town.CreateGasStation(coverage, previousTraversability);
                case SliceType.Town_Poles:
                    return Poles.CreateTown(coverage, previousTraversability);
                case SliceType.Prison_Entrance:
                    // Prison slices and most tutorial slices are built from coverage alone.
                    return Prison.CreateFirst(coverage);
                case SliceType.Prison_Exit:
                    return Prison.CreateLast(coverage);
                case SliceType.Prison_Interior:
                    return Prison.CreateInterior(coverage);
                case SliceType.Prison_Blank:
                    return Prison.CreateBlank(coverage);
                case SliceType.Road_Parked:
                    return Road.CreateParked(coverage, (UnityEngine.Random.Range(0, 2) == 0) ? RoadDirection.Left : RoadDirection.Right, previousTraversability);
                case SliceType.Tutorial_CenterPath:
                    return Tutorial.CreateCenterPath(coverage);
                case SliceType.Tutorial_SecondPath:
                    return Tutorial.CreateSecondPath(coverage);
                case SliceType.Tutorial_SecondPath_Exit:
                    return Tutorial.CreateSecondPathExit(coverage);
                case SliceType.Tutorial_SecondPath_Blockage:
                    return Tutorial.CreateSecondPathBlockage(coverage);
                case SliceType.Tutorial_SecondPath_Zombie:
                    return Tutorial.CreateSecondPathZombie(coverage);
                case SliceType.Tutorial_FirstKink:
                    return Tutorial.CreateFirstKink(coverage);
                case SliceType.Tutorial_FirstKink_Pre:
                    return Tutorial.CreateFirstKinkPre(coverage);
                case SliceType.Tutorial_FirstKink_Post:
                    return Tutorial.CreateFirstKinkPost(coverage);
                case SliceType.Tutorial_SecondKink:
                    return Tutorial.CreateSecondKink(coverage);
                case SliceType.Tutorial_SecondKink_Pre:
                    return Tutorial.CreateSecondKinkPre(coverage);
                case SliceType.Tutorial_SecondKink_Post:
                    return Tutorial.CreateSecondKinkPost(coverage);
                case SliceType.Tutorial_FirstPath:
                    return Tutorial.CreateFirstPath(coverage);
                case SliceType.Tutorial_FirstPath_Pistol:
                    return Tutorial.CreateFirstPathPistol(coverage);
                case SliceType.Tutorial_Blank:
                    return Tutorial.CreateBlank(coverage, previousTraversability);
                case SliceType.Tutorial_Sparse:
                    return Tutorial.CreateSparse(coverage, previousTraversability);
                case SliceType.Tutorial_Sparse_Zombies:
                    return Tutorial.CreateSparseZombies(coverage, previousTraversability);
                case SliceType.Clearing:
                    return Clearing.CreateClearing(coverage, previousTraversability);
                case SliceType.Tesla_Blank:
                    return Tesla.CreateBlank(coverage, previousTraversability);
                case SliceType.Tesla_Entrance:
                    return Tesla.CreateEntrance(coverage, previousTraversability);
                case SliceType.Tesla_Exit:
                    return Tesla.CreateExit(coverage, previousTraversability);
                case SliceType.Tesla_Interior:
                    return Tesla.CreateInterior(coverage, previousTraversability, false);
                case SliceType.Tesla_Interior_Blank:
                    return Tesla.CreateInterior(coverage, previousTraversability, true);
                case SliceType.Tesla_Tesla_1:
                    return Tesla.CreateTeslaCoil(coverage, previousTraversability, true);
                case SliceType.Tesla_Tesla_2:
                    return Tesla.CreateTeslaCoil(coverage, previousTraversability, false);
            }
            // Any SliceType value without a case above is built as plain woods.
            return Woods.CreateWoods(coverage, previousTraversability);
        }
    }
}
