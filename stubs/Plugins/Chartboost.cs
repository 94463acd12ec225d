// Stand-in for the Chartboost ads plug-in: interstitials are cached per location; showing a cached
// one displays it and the viewer dismisses and closes it at once; showing with nothing cached fails.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
	public enum CBImpressionError {
		NoAdFound
	}

	public sealed class CBLocation {
		public static readonly CBLocation LevelComplete = new CBLocation("Death");

		private readonly string locationName;

		private CBLocation(string locationName) {
			this.locationName = locationName;
		}

		public override string ToString() {
			return locationName;
		}
	}

	public class Chartboost : MonoBehaviour {
		public static event Action<CBLocation> didCacheInterstitial;
		// The viewer here never clicks an interstitial, so this one is never raised.
#pragma warning disable 0414
		public static event Action<CBLocation> didClickInterstitial;
#pragma warning restore 0414
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheInterstitial(CBLocation location) {
			cached.Add(location);
			Debug.Log("Chartboost: interstitial cached at " + location);
			Raise(didCacheInterstitial, location);
		}

		public static void showInterstitial(CBLocation location) {
			if (cached.Remove(location)) {
				// The mark is cleared before the handlers run, as a display handler may cache again.
				Debug.Log("Chartboost: interstitial displayed at " + location);
				Raise(didDisplayInterstitial, location);
				Debug.Log("Chartboost: interstitial dismissed and closed at " + location);
				Raise(didDismissInterstitial, location);
				Raise(didCloseInterstitial, location);
			}
			else {
				Debug.Log("Chartboost: no interstitial cached at " + location + ", failed to load");
				if (didFailToLoadInterstitial != null) {
					didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
				}
			}
		}

		private static void Raise(Action<CBLocation> handlers, CBLocation location) {
			if (handlers != null) {
				handlers(location);
			}
		}

		internal static void Reset() {
			didCacheInterstitial = null;
			didClickInterstitial = null;
			didCloseInterstitial = null;
			didDismissInterstitial = null;
			didDisplayInterstitial = null;
			didFailToLoadInterstitial = null;
			cached.Clear();
		}
	}
}
