/// <summary>
/// Kind of share passed to RecordingManager.ShareScreenshot. GENERAL is its only value.
/// </summary>
public enum ShareType {
	GENERAL
}
