// Stands in for the AM ads SDK (AMEvents): interstitials, rewarded videos and the banner, shown on the console instead of on screen.
using System;
using UnityEngine;

public static class AMEvents
{
	public static class Ad
	{
		/// <summary>
		/// Raised by the SDK when the player taps the ad's cross.
		/// </summary>
		public static event AnalytiAll.EmptyEventHandler CrossClicked = delegate { };
		public static event Action<bool> FinishDisableAd = delegate { };

		private static bool CrossShown;

		public static void EnableCross(bool enable)
		{
			CrossShown = enable;
			Debug.Log("AMEvents: ad cross " + (enable ? "shown" : "hidden"));
		}

		public static class Interstitial
		{
			public static void Show()
			{
				Debug.Log("AMEvents: interstitial shown");
			}
		}

		public static class RewardedVideo
		{
			private const int RewardAmount = 100;

			public static event Action<int> Success = delegate { };

			/// <summary>
			/// The video counts as watched to the end as soon as it is shown.
			/// </summary>
			public static void Show()
			{
				Debug.Log("AMEvents: rewarded video shown and watched, reward " + RewardAmount);
				Success(RewardAmount);
			}
		}

		public static class Banner
		{
			private const string DisabledKey = "AMEvents.Banner.Disabled";

			public static bool IsAdDisabled()
			{
				return PlayerPrefs.GetInt(DisabledKey, 0) == 1;
			}

			public static void DisableAd()
			{
				PlayerPrefs.SetInt(DisabledKey, 1);
				PlayerPrefs.Save();
				Debug.Log("AMEvents: banner disabled");
				FinishDisableAd(true);
			}
		}
	}
}
