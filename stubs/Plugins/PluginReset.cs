// Stand-in plumbing for the plug-in stand-ins: puts every plug-in's static state back to a fresh
// program start. The engine calls it when the host boots a fresh session. GooglePlayManager.ScoresFile
// is the host's setting and is kept.
namespace UnityEngine {
	internal static class PluginReset {
		internal static void ResetAll() {
			InControl.InputManager.Reset();
			UnityEngine.Advertisements.Advertisement.Reset();
			global::AdColony.Reset();
			ChartboostSDK.Chartboost.Reset();
			UnityEngine.Cloud.Analytics.UnityAnalytics.Reset();
			global::Everyplay.Reset();
			global::SA_Singleton<global::ImmersiveMode>.Reset();
			global::SA_Singleton<global::AndroidNotificationManager>.Reset();
			global::AndroidSocialGate.Reset();
			global::UM_GameServiceManager.Reset();
			global::GooglePlayManager.Reset();
		}
	}
}
