using UnityEngine;
using Tools.Advertisement;
using Tools.Utils;

/// <summary>
/// Starts the ad providers with the ids set in the editor. It lives in the "Ads" scene and is kept
/// across scene loads, since the main scene asks it to start the providers again.
/// </summary>
public class AdsDemo : MonoBehaviour
{
	#region field
	private static AdsDemo s_instance = null;

	[SerializeField]
	string m_unityAdsAppId;

	[SerializeField]
	string m_admobBannerUnitId;

	[SerializeField]
	string m_admobInterstitialUnitId;
	#endregion

	public static AdsDemo getInstance()
	{
		return s_instance;
	}

	#region private function
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The intro waits, when online, for an interstitial, so AdMob starts as soon as this scene
	/// loads.
	/// </summary>
	void Start()
	{
		initializeAdMobAds();
	}
	#endregion

	#region public function
	/// <summary>
	/// Makes Unity Ads the provider (for the continue video).
	/// </summary>
	public void initializeUnityAds()
	{
		Parameters initParams = new Parameters();
		initParams.set(AdUnityConstants.ANDROID_APP_ID, m_unityAdsAppId);

		AdsManager.initialize(AdProviderId.AD_PROVIDER_UNITYADS, initParams);
	}

	/// <summary>
	/// Makes AdMob the provider and asks for an interstitial, which is ready once it arrives.
	/// </summary>
	public void initializeAdMobAds()
	{
		Parameters initParams = new Parameters();
		initParams.set(AdAdmobConstants.ANDROID_AD_UNIT_ID, m_admobBannerUnitId);
		initParams.set(AdAdmobConstants.ANDROID_INTERSTITIAL_UNIT_ID, m_admobInterstitialUnitId);

		AdsManager.initialize(AdProviderId.AD_PROVIDER_ADMOB, initParams);
		AdsManager.loadInterstitial();
	}
	#endregion
}
