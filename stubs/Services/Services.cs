// Stand-in host side for the outside services (ads, analytics, billing): one reset of their kept state, for tests.
namespace UnityEngine
{
	public static class Services
	{
		/// <summary>Forgets every service's state and event subscribers and restores the default catalogue.</summary>
		public static void reset()
		{
			UnityEngine.Advertisements.Advertisement.reset();
			Prime31.AdMob.reset();
			Prime31.AdMobAndroidManager.reset();
			Prime31.Chartboost.reset();
			AdBranobex.reset();
			Prime31.FlurryAnalytics.reset();
			Billing.reset();
		}
	}
}
