// Stand-in for the InControl input plug-in: one game pad that the host attaches and whose buttons,
// sticks and d-pad it presses for one frame. Presses are kept as the frame number they are meant for,
// so a control answers from Time.frameCount alone (no per-frame clearing).
using UnityEngine;

namespace InControl {
	public static class InputManager {
		private static InputDevice activeDevice;

		// Always a device, the same one until Reset; it starts detached.
		public static InputDevice ActiveDevice {
			get {
				if (activeDevice == null) {
					activeDevice = new InputDevice();
				}
				return activeDevice;
			}
		}

		internal static void Reset() {
			activeDevice = null;
		}
	}

	public class InputDevice {
		public bool IsAttached { get; private set; }
		public InputControl Action1 { get; private set; }
		public InputControl Action2 { get; private set; }
		public InputControl AnyButton { get; private set; }
		public TwoAxisInputControl DPad { get; private set; }
		public TwoAxisInputControl LeftStick { get; private set; }
		public TwoAxisInputControl RightStick { get; private set; }

		internal InputDevice() {
			AnyButton = new InputControl("AnyButton", null);
			Action1 = new InputControl("Action1", AnyButton);
			Action2 = new InputControl("Action2", AnyButton);
			DPad = new TwoAxisInputControl("DPad");
			LeftStick = new TwoAxisInputControl("LeftStick");
			RightStick = new TwoAxisInputControl("RightStick");
		}

		// Host hook: plugs the pad in.
		public void Attach() {
			if (IsAttached) {
				return;
			}
			IsAttached = true;
			Debug.Log("InControl: device attached");
		}
	}

	public class InputControl {
		private readonly string controlName;
		private readonly InputControl anyButton;
		private bool hasPress;
		private int pressFrame;

		internal InputControl(string controlName, InputControl anyButton) {
			this.controlName = controlName;
			this.anyButton = anyButton;
		}

		public bool WasPressed {
			get { return hasPress && pressFrame == Time.frameCount; }
		}

		public bool IsPressed {
			get { return hasPress && pressFrame == Time.frameCount; }
		}

		// Host hook: the control is down during the next frame only. A button also presses AnyButton.
		public void Press() {
			MarkPressed(Time.frameCount + 1);
			Debug.Log("InControl: " + controlName + " pressed for frame " + pressFrame);
			if (anyButton != null) {
				anyButton.MarkPressed(pressFrame);
			}
		}

		private void MarkPressed(int frame) {
			hasPress = true;
			pressFrame = frame;
		}
	}

	public class TwoAxisInputControl {
		private readonly string controlName;
		private bool hasPress;
		private int pressFrame;
		private Vector2 pressDirection;

		internal TwoAxisInputControl(string controlName) {
			this.controlName = controlName;
		}

		// The pressed direction during the frame of the press, zero otherwise.
		public Vector2 Vector {
			get { return hasPress && pressFrame == Time.frameCount ? pressDirection : Vector2.zero; }
		}

		public bool WasPressed {
			get { return hasPress && pressFrame == Time.frameCount; }
		}

		// Released during the frame after the press.
		public bool WasReleased {
			get { return hasPress && pressFrame + 1 == Time.frameCount; }
		}

		// Host hook: pushed to direction during the next frame, released during the frame after.
		public void Press(Vector2 direction) {
			hasPress = true;
			pressFrame = Time.frameCount + 1;
			pressDirection = direction;
			Debug.Log("InControl: " + controlName + " pushed (" + direction.x + ", " + direction.y + ") for frame " + pressFrame);
		}
	}
}
