// The start's session: it does the engine's part for the game (runs frames at 60 a second, feeds
// touches, keys and pad presses, submits buttons by name) and shows the world as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySession {
	public const float FrameTime = 1f / 60f;

	/// <summary>A point on the play field, away from every control.</summary>
	static readonly Vector2 field = new Vector2(540f, 1100f);
	const float swipeLength = 200f;

	Touch? heldFire;
	int nextFinger;

	/// <summary>
	/// Launches the game: a fresh session with the given seed, PlayerPrefs file and other players'
	/// scores file, on a 1080 x 1920 screen of 320 dpi, with the Play scene loaded.
	/// </summary>
	public PlaySession(int seed, string prefsFile, string scoresFile) {
		Host.Boot(seed, prefsFile);
		GooglePlayManager.ScoresFile = scoresFile;
		Host.SetScreen(1080, 1920, 320f);
		PlayScene.Register();
		Application.LoadLevel("Play");
	}

	/// <summary>
	/// One frame with these touches, and the held fire touch when there is one.
	/// </summary>
	void Frame(params Touch[] touches) {
		List<Touch> all = new List<Touch>(touches);
		if (heldFire.HasValue) {
			all.Add(heldFire.Value);
		}
		Host.SetTouches(all.ToArray());
		Host.Step(FrameTime);
	}

	static Touch MakeTouch(int finger, TouchPhase phase, Vector2 position) {
		Touch t = new Touch();
		t.fingerId = finger;
		t.phase = phase;
		t.position = position;
		return t;
	}

	public void Wait(float seconds) {
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 0; i < frames; i++) {
			Frame();
		}
	}

	public void Tap() {
		int finger = ++nextFinger;
		Frame(MakeTouch(finger, TouchPhase.Began, field));
		Frame(MakeTouch(finger, TouchPhase.Ended, field));
	}

	public void Swipe(Vector2 direction) {
		int finger = ++nextFinger;
		Vector2 end = field + direction * swipeLength;
		Frame(MakeTouch(finger, TouchPhase.Began, field));
		Frame(MakeTouch(finger, TouchPhase.Moved, end));
		Frame(MakeTouch(finger, TouchPhase.Ended, end));
	}

	/// <summary>
	/// Presses the middle of the on-screen fire control and keeps holding it; false when the control
	/// is not showing.
	/// </summary>
	public bool Fire() {
		GameObject control = GameObject.Find("FireControl");
		if (control == null) {
			return false;
		}
		if (heldFire.HasValue) {
			return true;
		}
		Vector3[] corners = new Vector3[4];
		((RectTransform)control.transform).GetWorldCorners(corners);
		Vector2 centre = (corners[0] + corners[2]) * 0.5f;
		int finger = ++nextFinger;
		Frame(MakeTouch(finger, TouchPhase.Began, centre));
		heldFire = MakeTouch(finger, TouchPhase.Stationary, centre);
		return true;
	}

	public void Release() {
		if (!heldFire.HasValue) {
			return;
		}
		Touch t = heldFire.Value;
		heldFire = null;
		Frame(MakeTouch(t.fingerId, TouchPhase.Ended, t.position));
	}

	/// <summary>
	/// One press of the game pad (attached on first use), up, down, left, right, a or b: its press
	/// frame and its release frame.
	/// </summary>
	public bool Pad(string control) {
		InputDevice pad = InputManager.ActiveDevice;
		pad.Attach();
		switch (control) {
		case "up": pad.DPad.Press(Vector2.up); break;
		case "down": pad.DPad.Press(Vector2.down); break;
		case "left": pad.DPad.Press(Vector2.left); break;
		case "right": pad.DPad.Press(Vector2.right); break;
		case "a": pad.Action1.Press(); break;
		case "b": pad.Action2.Press(); break;
		default: return false;
		}
		Frame();
		Frame();
		return true;
	}

	public void Key(KeyCode key) {
		Host.PressKey(key);
		Frame();
	}

	/// <summary>
	/// Submits the active UI button of that name, as a tap on it would; false when there is none.
	/// </summary>
	public bool Click(string name) {
		GameObject button = GameObject.Find(name);
		if (button == null) {
			return false;
		}
		ExecuteEvents.Execute(button, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
		Frame();
		return true;
	}

	/// <summary>
	/// Moves the pointer to (x, y) and sends the active object of that name its drag event; false
	/// when there is none.
	/// </summary>
	public bool Drag(string name, float x, float y) {
		GameObject target = GameObject.Find(name);
		if (target == null) {
			return false;
		}
		Host.SetMousePosition(new Vector3(x, y, 0f));
		Frame();
		ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.dragHandler);
		return true;
	}

	/// <summary>
	/// The status line, then the map's rows around the player (the 20 it keeps) from the furthest
	/// down, one character a cell: . floor, # blocked, ~ deadly water, L log, Z zombie, P player,
	/// $ coin, + other pickup, C car; a row's score zombies are named after it with their scores.
	/// </summary>
	public string Show() {
		StringBuilder sb = new StringBuilder();
		MainPlayer player = MainPlayer.Instance;
		Weapon weapon = player != null ? player.HeldWeapon() : null;
		sb.AppendFormat(CultureInfo.InvariantCulture, "state={0} menu={1} score={2} top={3} coins={4} weapon={5} powerups={6}\n",
			GameData.gameState, GameController.curMenuType, GameData.GetScore(), GameData.GetTopScore(), GameData.GetNumCoins(),
			weapon != null ? weapon.weaponType + "(" + weapon.ammo.ToString("0.#", CultureInfo.InvariantCulture) + ")" : "none",
			PowerUps(player));
		if (player == null || MapGenerator.Instance == null) {
			return sb.ToString();
		}
		Vector3 p = player.GroundPosition();
		int row = (int)Mathf.Round(p.z);
		Car[] cars = UnityEngine.Object.FindObjectsOfType<Car>();
		Pickup[] pickups = UnityEngine.Object.FindObjectsOfType<Pickup>();
		ZombieScoreTag[] tags = UnityEngine.Object.FindObjectsOfType<ZombieScoreTag>();
		for (int i = 19; i >= 0; i--) {
			Slice slice = MapGenerator.Instance.SliceAtIndex(i);
			int z = slice.Index();
			sb.Append(z.ToString(CultureInfo.InvariantCulture).PadLeft(5)).Append(" |");
			for (int x = 0; x < 10; x++) {
				sb.Append(player.IsDead() || x != (int)Mathf.Round(p.x) || z != row ? Cell(slice, x, z, cars, pickups) : 'P');
			}
			sb.Append('|');
			foreach (ZombieScoreTag tag in tags) {
				if (Mathf.Round(tag.transform.position.z) == z) {
					sb.Append(' ').Append(tag.nameTextMesh.text).Append(' ').Append(tag.scoreTextMesh.text);
				}
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}

	static string PowerUps(MainPlayer player) {
		List<string> list = new List<string>();
		foreach (Pickup pickup in UnityEngine.Object.FindObjectsOfType<Pickup>()) {
			if (player != null && pickup.transform.parent == player.transform && pickup.pickupType != PickupType.Weapon) {
				list.Add(pickup.pickupType + ":" + pickup.timer.ToString("0.0", CultureInfo.InvariantCulture));
			}
		}
		return list.Count > 0 ? string.Join(",", list) : "none";
	}

	static char Cell(Slice slice, int x, int z, Car[] cars, Pickup[] pickups) {
		if (slice.EnemyAt(x) != null) {
			return 'Z';
		}
		foreach (Car car in cars) {
			Vector3 c = car.transform.position;
			if (Mathf.Round(c.z) == z && Mathf.Abs(c.x - x) < 1f) {
				return 'C';
			}
		}
		if (slice.FloaterAt(x) != null) {
			return 'L';
		}
		foreach (Pickup pickup in pickups) {
			Vector3 c = pickup.transform.position;
			if (pickup.collider.enabled && Mathf.Round(c.x) == x && Mathf.Round(c.z) == z) {
				return pickup.pickupType == PickupType.Coin ? '$' : '+';
			}
		}
		if (slice.DeathAt(x)) {
			return '~';
		}
		return slice.WalkableAt(x) ? '.' : '#';
	}

	/// <summary>
	/// Runs one command line, writing what it shows; false for quit.
	/// </summary>
	public bool Run(string line, TextWriter output) {
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return true;
		}
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "tap": Tap(); break;
		case "swipe":
			switch (arg) {
			case "left": Swipe(Vector2.left); break;
			case "right": Swipe(Vector2.right); break;
			case "up": Swipe(Vector2.up); break;
			case "down": Swipe(Vector2.down); break;
			default: output.WriteLine("swipe left|right|up|down"); break;
			}
			break;
		case "fire":
			if (!Fire()) {
				output.WriteLine("the fire control is not showing");
			}
			break;
		case "release": Release(); break;
		case "pad":
			if (!Pad(arg)) {
				output.WriteLine("pad up|down|left|right|a|b");
			}
			break;
		case "key":
			KeyCode key;
			if (Enum.TryParse(arg, out key)) {
				Key(key);
			}
			else {
				output.WriteLine("no key " + arg);
			}
			break;
		case "click":
			if (!Click(arg)) {
				output.WriteLine("no active object " + arg);
			}
			break;
		case "drag":
			float x, y;
			if (words.Length != 4 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
				output.WriteLine("drag NAME X Y");
			}
			else if (!Drag(arg, x, y)) {
				output.WriteLine("no active object " + arg);
			}
			break;
		case "wait":
			float seconds;
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Wait(seconds);
			}
			else {
				output.WriteLine("wait SECONDS");
			}
			break;
		case "show": output.Write(Show()); break;
		case "quit": return false;
		default: output.WriteLine("unknown command " + words[0]); break;
		}
		return true;
	}
}
