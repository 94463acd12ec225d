// Stand-in for Stan's Assets' Android Native plug-in: immersive mode, local notifications kept in a
// list, and the share intent (logged and counted).
using System.Collections.Generic;
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode> {
	public bool IsImmersive { get; private set; }

	/// <summary>
	/// Only sets IsImmersive and logs, unlike the real plug-in, which hides Android's system bars.
	/// </summary>
	public void EnableImmersiveMode() {
		IsImmersive = true;
		Debug.Log("AndroidNative: immersive mode enabled");
	}
}

public class AndroidNotificationBuilder {
	internal int Id { get; private set; }
	internal string Title { get; private set; }
	internal string Message { get; private set; }
	// Seconds from scheduling until the notification shows.
	public int Time { get; private set; }
	internal string IconName { get; private set; }
	internal string LargeIcon { get; private set; }

	public AndroidNotificationBuilder(int id, string title, string message, int time) {
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}

	public void SetIconName(string iconName) {
		IconName = iconName;
	}

	public void SetLargeIcon(string iconName) {
		LargeIcon = iconName;
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager> {
	private readonly List<AndroidNotificationBuilder> scheduled = new List<AndroidNotificationBuilder>();

	// Every notification scheduled, in order.
	public List<AndroidNotificationBuilder> Scheduled {
		get { return scheduled; }
	}

	public void ScheduleLocalNotification(AndroidNotificationBuilder b) {
		scheduled.Add(b);
		Debug.Log("AndroidNative: notification " + b.Id + " scheduled in " + b.Time + " s: \"" + b.Title + "\" / \"" + b.Message + "\" (icon " + b.IconName + ", large icon " + b.LargeIcon + ")");
	}
}

public static class AndroidSocialGate {
	public static int ShareCount { get; private set; }

	/// <summary>
	/// Only counts and logs, unlike the real gate, which opens Android's share chooser.
	/// </summary>
	public static void StartShareIntent(string caption, string message, Texture texture) {
		ShareCount++;
		Debug.Log("AndroidNative: share \"" + caption + "\" / \"" + message + "\" with " + (texture != null ? "picture " + texture.name : "no picture"));
	}

	internal static void Reset() {
		ShareCount = 0;
	}
}
