using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A walkable row that sends cars across in its direction; a car destroys itself once off the
/// strip. Regular rows send RegularCars, emergency rows faster vehicles, and parked rows also stand
/// parked cars (the inner prefabs) on cells the previous row does not need.
/// </summary>
public class Road : Slice {
	/// <summary>
	/// The last road row built, and its car speed: a road right after another differs from it in
	/// speed by at least minSpeedDiff where the range allows, as stream lanes do.
	/// </summary>
	public static int lastRoadIndex = -100;
	private static float lastSpeed;
	private const float minSpeedDiff = 0.75f;
	private const int minZombies = 0, maxZombies = 1;

	public Object[] regularCars;
	public Object[] emergencyCars;

	private Object[] cars;
	private bool right;
	private float speed;
	private float minPeriod;
	private float maxPeriod;
	private float remainingCooldown;

	public static Slice CreateRegular(int index, RoadDirection direction) {
		Road road = create(index, direction, false);
		road.SetFullyTraversable();
		road.populate();
		return road;
	}

	public static Slice CreateEmergency(int index, RoadDirection direction) {
		Road road = create(index, direction, true);
		road.SetFullyTraversable();
		road.populate();
		return road;
	}

	public static Slice CreateParked(int index, RoadDirection direction, bool[] previousTraversability) {
		Road road = create(index, direction, false);
		road.SetTraversability(previousTraversability);
		road.makeInterior(Random.Range(1, 4), false, false);
		road.populate();
		road.ComputeTraversability();
		return road;
	}

	/// <summary>
	/// Regular traffic runs at 2 to 3.5 units a second, a car every 2 to 4 s; emergency vehicles
	/// at 6 to 8, one every 4 to 7 s.
	/// </summary>
	private static Road create(int index, RoadDirection direction, bool emergency) {
		GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.ROAD);
		Road road = obj.GetComponent<Road>();
		road.index = index;
		road.transform.position += Vector3.forward * index;
		road.Color();
		road.right = direction == RoadDirection.Right;
		float minSpeed = emergency ? 6f : 2f;
		float maxSpeed = emergency ? 8f : 3.5f;
		road.cars = emergency ? road.emergencyCars : road.regularCars;
		road.minPeriod = emergency ? 4f : 2f;
		road.maxPeriod = emergency ? 7f : 4f;
		road.speed = Random.Range(minSpeed, maxSpeed);
		if (index - lastRoadIndex == 1 && Mathf.Abs(road.speed - lastSpeed) < minSpeedDiff) {
			if (lastSpeed + minSpeedDiff <= maxSpeed)
				road.speed = lastSpeed + minSpeedDiff;
			else if (lastSpeed - minSpeedDiff >= minSpeed)
				road.speed = lastSpeed - minSpeedDiff;
		}
		lastSpeed = road.speed;
		lastRoadIndex = index;
		return road;
	}

	private void populate() {
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0)
			AddScoreZombies(scores);
		else
			Populate(minZombies, maxZombies);
	}

	void Start() {
		remainingCooldown = Random.Range(0f, maxPeriod);
	}

	void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		remainingCooldown -= Time.deltaTime;
		if (remainingCooldown <= 0f) {
			emitCar();
			remainingCooldown = Random.Range(minPeriod, maxPeriod);
		}
	}

	/// <summary>
	/// A car starts off the strip on its upstream side, x = -5 going right and x = 15 going left.
	/// </summary>
	private void emitCar() {
		GameObject carGO = Instantiate(cars[Random.Range(0, cars.Length)]) as GameObject;
		carGO.transform.position = new Vector3(right ? -5f : 15f, SurfaceHeight(), index);
		carGO.transform.Rotate(0f, right ? 90f : -90f, 0f);
		carGO.transform.parent = transform;
		carGO.GetComponent<Car>().speed = right ? speed : -speed;
	}
}
