// Stand-in for the Google Mobile Ads plugin's rewarded video (GoogleMobileAds.Api). No ad service is
// reached: loading makes an ad ready, and Show on a ready ad raises the reward at once and leaves
// none ready.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd {
		internal static RewardBasedVideoAd instance;
		bool loaded;

		public static RewardBasedVideoAd Instance { get { return instance ??= new RewardBasedVideoAd (); } }

		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd (AdRequest request, string adUnitId) { loaded = true; }

		public bool IsLoaded () { return loaded; }

		public void Show () {
			if (!loaded) return;
			loaded = false;
			OnAdRewarded?.Invoke (this, new Reward ());
		}
	}
}
