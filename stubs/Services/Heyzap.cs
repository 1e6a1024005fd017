// Stand-in for the Heyzap ads SDK: no ads network here; the calls are printed, and a fetched
// rewarded video can be watched once, its result reaching the listener on a later frame.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 1;

		public static void Start(string publisherId, int flags)
		{
			Console.WriteLine("[ads] started for " + publisherId);
		}
	}

	public static class HZInterstitialAd
	{
		public static void Show()
		{
			Console.WriteLine("[ads] interstitial shown");
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_BOTTOM = "bottom";

		public string Position { get; set; }
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Console.WriteLine("[ads] banner shown at " + options.Position);
		}

		public static void Destroy()
		{
			Console.WriteLine("[ads] banner removed");
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;
		static bool available;

		internal static void Reset()
		{
			listener = null;
			available = false;
		}

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
			Console.WriteLine("[ads] video listener set");
		}

		public static void Fetch()
		{
			Console.WriteLine("[ads] video fetched");
			UnityEngine.Host.Later(() => available = true);
		}

		public static bool IsAvailable()
		{
			Console.WriteLine("[ads] video available: " + (available ? "yes" : "no"));
			return available;
		}

		public static void Show()
		{
			if (!available) {
				Console.WriteLine("[ads] video not shown: none available");
				return;
			}
			available = false;
			Console.WriteLine("[ads] video shown");
			UnityEngine.Host.Later(() => listener?.Invoke("incentivized_result_complete", null));
		}
	}
}
