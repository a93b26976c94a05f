/*
 * Runs the continue offer shown after a run ends: showContinueScreen activates the panel, decides
 * whether the video-ad button appears and starts a countdown, which Update advances once per
 * second of unpaused time. If the countdown runs out, it plays the lose sound, hides the action
 * UI, opens the results screen through DebriefingScreenUI.showDebriefingScreen and deactivates
 * itself. pauseTimer and resumeTimer let other code hold the countdown, and OnEnable refreshes the
 * energy drink count each time the panel appears.
 */
using UnityEngine;
using Tools.Advertisement;
using UnityEngine.UI;
using Assets.Utils.Audio;

public class ContinueUI : MonoBehaviour 
{
	public const string CHILD_WATCH_VIDEO_ADS_BUTTON = "continue_pup_watchAd";
	public static ContinueUI s_instance;


	[SerializeField] private Text m_energyDrinkCountText;
	[SerializeField] private Text m_drinkCostText;
	[SerializeField] private Text m_countdownText;

	// video AD
	private GameObject m_buttonWatchVideoAds = null;
    
    private float m_currDT;
	private int m_countDownTime = 3;
	private bool m_isPaused;
	
	private void Start()
	{
		s_instance = this;
		m_isPaused = false;
		// Deactivating here also triggers OnDisable, so the countdown sits at zero until
		// showContinueScreen sets it again.
		s_instance.gameObject.SetActive(false);
		m_drinkCostText.text = "x" + 1.ToString();
		m_energyDrinkCountText.text = SaveManager.getSaveDataManager ().getEnergyDrinkStockCount ().ToString ();

		// Get the child button (UnityVideoAD button) to hide it when it is not available.
		foreach (Transform child in this.transform) 
		{
			// Only direct children are searched; if none matches, the field stays null and
			// showContinueScreen leaves the button alone.
			if(child.name == CHILD_WATCH_VIDEO_ADS_BUTTON)
			{
				m_buttonWatchVideoAds = child.gameObject;
			}
		}
	}

	private void OnDisable()
	{
		// Clearing the partial second means each showing waits a full second before its first
		// tick.
		m_countDownTime = 0;
		m_currDT = 0f;
	}
	
	private void OnEnable()
	{
		int energyDrinkCount = SaveManager.getSaveDataManager ().getEnergyDrinkStockCount ();
		setEnergyDrinkCount (energyDrinkCount);
	}

	private void Update(){
		// m_currDT is kept while paused, so a resume finishes the interrupted second rather than
		// restarting it.
		if(m_countDownTime >= 0 && !m_isPaused)
		{
			m_currDT += Time.deltaTime;
			if(m_currDT >= 1f)
			{
				m_currDT = 0;
				m_countDownTime--;
				// Starting at 4 the text shows 3, 2, 1, 0 and the fourth tick ends the run, so the
				// panel lasts about four seconds.
				if(m_countDownTime <= 0)
				{
					
					AudioManager.playSFX(AudioConstants.SFX_LOSE, false, false);

					AdsDemo.getInstance().initializeAdMobAds();
					ActionPhaseUI.s_instance.gameObject.SetActive(false);
					DebriefingScreenUI.s_instance.showDebriefingScreen();
					this.gameObject.SetActive(false);


				}
				else
				{
					m_countdownText.text = (m_countDownTime-1).ToString();
					AudioManager.playSFX(AudioConstants.SFX_TIMER_TICK, false, false);
				}

			}
		}
	}

	public void setEnergyDrinkCount(int p_count){
		m_energyDrinkCountText.text = p_count.ToString();
	}
	
	public void pauseTimer(){
		m_isPaused = true;
	}
	
	public void resumeTimer(){
		m_isPaused = false;
	}

	public void showContinueScreen(){

		AdsDemo.getInstance().initializeUnityAds();

		// Activating first runs OnEnable, which refreshes the drink count before the countdown is
		// armed below.
		this.gameObject.SetActive(true);
		if (m_buttonWatchVideoAds != null)
		{
			if(AdsManager.isVideoReady())
				m_buttonWatchVideoAds.SetActive(true);
			else
			{
				m_buttonWatchVideoAds.SetActive(false);
				AdsDemo.getInstance().initializeAdMobAds();
			}
		}

		m_isPaused = false;
		m_countDownTime = 4;


		m_drinkCostText.text = "x " + (SaveManager.getSaveDataManager().getEnergyDrinkCost()).ToString();
		m_countdownText.text = (m_countDownTime-1).ToString();
	}
}
