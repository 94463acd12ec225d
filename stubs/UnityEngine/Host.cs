// The stand-in's own hooks, not Unity's: what the host program (play/ and the tests) uses to start
// a session, register scenes, set the input and the screen for the next frame, and run frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		/// <summary>
		/// Starts a fresh session, as launching the program does: every object is gone (without
		/// messages), time is zero, Random is seeded, the plug-ins are fresh, and PlayerPrefs are read
		/// from prefsPath (kept in memory only when it is null).
		/// </summary>
		public static void Boot(int seed, string prefsPath) {
			Engine.Clear();
			Time.Reset();
			Input.Reset();
			Random.Seed(seed);
			Physics.Reset();
			PlayerPrefs.Open(prefsPath);
			AudioListener.volume = 1f;
			PluginReset.ResetAll();
		}

		public static void RegisterScene(string name, Action build) {
			Engine.scenes[name] = build;
		}

		/// <summary>
		/// Runs one frame of the given length in game seconds.
		/// </summary>
		public static void Step(float deltaTime) {
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			Engine.RunFrame();
		}

		public static void SetScreen(int width, int height, float dpi) {
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		/// <summary>
		/// The touches that the next frame reports.
		/// </summary>
		public static void SetTouches(params Touch[] touches) {
			Input.nextTouches = new List<Touch>(touches);
		}

		/// <summary>
		/// A key that goes down in the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) {
			Input.nextKeys.Add(key);
		}

		public static void SetMousePosition(Vector3 position) {
			Input.nextMousePosition = position;
		}

		/// <summary>
		/// The application is paused or resumed by the system: every active script hears
		/// OnApplicationPause.
		/// </summary>
		public static void PauseApplication(bool paused) {
			Engine.Broadcast("OnApplicationPause", paused);
		}

		/// <summary>
		/// How many exceptions scripts have thrown since Boot (each is written to standard error).
		/// </summary>
		public static int ErrorCount { get { return Engine.errorCount; } }
	}
}
