// Stand-in for the Branobex ad SDK (global namespace): plain replacement so the game's scripts run here.
using System.Collections.Generic;

public enum TestMode { }

public class AdBranobexBannerAd { }
public class AdBranobexIntersAd { }
public class AdBranobexWallAd { }

/// <summary>Takes its ad units at initialize and shows or hides them by index; it reports nothing back.
/// Online, an initialized SDK shows an interstitial (counted in interstitialsShown); offline nothing shows.</summary>
public static class AdBranobex
{
	public static int interstitialsShown { get; private set; }
	public static readonly HashSet<int> visibleBanners = new HashSet<int>();

	static bool s_initialized;

	public static void initialize(TestMode p_mode, AdBranobexBannerAd[] p_banners, AdBranobexIntersAd[] p_interstitials, AdBranobexWallAd p_wall)
	{
		s_initialized = true;
	}

	public static void showInterstitial(int p_index)
	{
		if (s_initialized && UnityEngine.Engine.online) interstitialsShown++;
	}

	public static void showBanner(int p_index)
	{
		if (s_initialized && UnityEngine.Engine.online) visibleBanners.Add(p_index);
	}

	public static void hideBanner(int p_index)
	{
		visibleBanners.Remove(p_index);
	}

	internal static void reset()
	{
		s_initialized = false;
		interstitialsShown = 0;
		visibleBanners.Clear();
	}
}
