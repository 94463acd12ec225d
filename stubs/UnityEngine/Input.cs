// Stand-in for Unity's Time, Random, Input, Screen, Application and Debug. Time advances by the
// frame step; Input and Screen hold what the host set for the current frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Time {
		internal static double timeField;

		public static float time { get { return (float)timeField; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset() {
			timeField = 0;
			deltaTime = 0f;
			frameCount = 0;
		}

		internal static void BeginFrame(float dt) {
			frameCount++;
			deltaTime = dt;
			timeField += dt;
		}
	}

	public sealed class Random {
		static System.Random rng = new System.Random(0);

		internal static void Seed(int seed) {
			rng = new System.Random(seed);
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}

		/// <summary>An int from min up to but not including max; min when max is not above it.</summary>
		public static int Range(int min, int max) {
			return max > min ? rng.Next(min, max) : min;
		}
	}

	public enum KeyCode {
		Escape
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Input {
		internal static List<Touch> nextTouches = new List<Touch>();
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static Vector3 nextMousePosition;
		static List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		internal static void Reset() {
			nextTouches = new List<Touch>();
			nextKeys.Clear();
			nextMousePosition = Vector3.zero;
			touchList = new List<Touch>();
			keysDown.Clear();
			mousePosition = Vector3.zero;
		}

		/// <summary>What the host set since the last frame becomes this frame's input.</summary>
		internal static void BeginFrame() {
			touchList = nextTouches;
			nextTouches = new List<Touch>();
			keysDown.Clear();
			keysDown.UnionWith(nextKeys);
			nextKeys.Clear();
			mousePosition = nextMousePosition;
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount { get { return touchList.Count; } }

		public static Touch GetTouch(int index) {
			return touchList[index];
		}
	}

	public class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }
	}

	public sealed class Application {
		/// <summary>
		/// At the end of the frame (as the next one begins, outside one), every root object not kept
		/// by DontDestroyOnLoad is destroyed and the registered scene of that name is built.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.LoadLevel(name);
		}
	}

	public class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
