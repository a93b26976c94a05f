/*
 * Initializes Flurry tracking, starts loading the ads scene in the background and holds the intro
 * until it can move on to the main scene. With a LAN or carrier connection it leaves as soon as an
 * interstitial is ready or after MainConstants.ADS_TIMEOUT seconds; offline it leaves after
 * m_secondsTilIntroHide seconds.
 */
using UnityEngine;
using Assets.MainConstants;

/// <summary>
/// Intro screen.
/// </summary>
public class IntroScreen : MonoBehaviour 
{
	[SerializeField] private int m_secondsTilIntroHide;
	[SerializeField] private float m_fadeSpeed;
	[SerializeField] private float m_time = 0;
	public GameObject m_introLogo;
	public string m_flurryApiKey;

	public static IntroScreen s_instance;

	private bool m_isInterrupted = false;
	private bool m_isInterstitialAdsEnabled = false;
	
	
	void Awake(){
		Tools.Utils.Parameters trackingParams = new Tools.Utils.Parameters();
		trackingParams.set(Tools.Tracking.FlurryConstants.API_KEY, m_flurryApiKey);
		Tools.Tracking.TrackingManager.initialize(Tools.Tracking.TrackerId.TRACKER_FLURRY, trackingParams);
		Application.LoadLevelAdditiveAsync(MainConstants.SCENE_ADS);
	}
	
	private void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Keeps the screen awake and accepts single touches only; these are global settings that
		// stay in effect after this scene is replaced.
		Input.multiTouchEnabled = false;


		s_instance = this;
		this.gameObject.SetActive(true);
		m_time = 0;

		TrackingUtil.sendAppstartEvent();
		m_isInterrupted = false;
	}

	private void Update()
	{

		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
		   || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			if(Tools.Advertisement.AdsManager.isInterstitialReady())
			{
                AdsDemo.getInstance().initializeAdMobAds();
				hideIntroScreen();
			}
			else
			{
				// m_time is shared by both branches, so if connectivity changes mid-wait, the time
				// already counted is compared against the other limit.
				introTimer();
				if(m_time > MainConstants.ADS_TIMEOUT)
				{
					hideIntroScreen();
				}
			}
		}else
		{
			introTimer();
			if(m_time > m_secondsTilIntroHide)
			{
				hideIntroScreen();
			}
		}
	}

	private void hideIntroScreen()
	{
		Application.LoadLevel(MainConstants.SCENE_MAIN);
	}


	private void introTimer()
	{
		m_time += Time.deltaTime;
	
	}
}
