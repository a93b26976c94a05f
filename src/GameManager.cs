/*
 * Runs the game session as a scene-wide singleton: Awake loads the save, UI, audio and mission
 * scenes additively and registers the instance that every static method reads, so none of them may
 * be called before Awake. Static calls from UI and gameplay move the session between the main,
 * initial, action and over phases, and each phase sets music, screen sleep and character or UI
 * state. Each frame Update checks the network, adds distance score while the character moves,
 * times long pauses and, after a reset or retry, waits for an interstitial ad. Reset and retry
 * both lead to processInterstitialAdBehavior, either directly or after the ad, which swaps the
 * loaded level segments and returns to the menu or, on retry, to the initial phase.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools.Advertisement;
using Assets.MainEnums;
using Assets.Gameplay.GameEnums;
using Assets.Utils.MissionEnums;
using Assets.Utils.Audio;
using Assets.MainConstants;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Set once in Awake by the first instance; every static member dereferences it, so any call
	/// that comes before Awake throws a NullReferenceException.
	/// </summary>
	static GameManager s_instance = null;
	
	public static GameManager getInstance()
	{
		return GameManager.s_instance;
	}

	public CheatOptions cheatOptions;
	public HudOptions hudOption;

	public AdsOptions adsOption;
	
	[Tooltip("This is the score per meter/distance run")]
	public int m_scorePerMeter = 2;
	
	[Tooltip("This is the waiting time in seconds allowed for loading the Interstitial Ad")]
	public int adsInterstitialTimeout = 10;

	[Tooltip("This is the number of tacos to acquire before being able to use the dash")]
	public int tacoRushTier;
	
	// CATEGORIES/FILE NAMES
	public List<string> segments;

	public int minutesPausedAllowed;

	[Tooltip("This variable is in unity units (100 unity units == 1m/seconds)")]
	public float meterPerSecond;

	//-- private vars
	private int m_currPatternCtr = 0;
	/// <summary>
	/// Time gathered toward the next score tick; updateScore sets it back to 0 on each tick.
	/// </summary>
	private float m_scoreDT = 0f;

	/// <summary>
	/// Reset only through resumeGame or processInterstitialAdBehavior; Update does not score while
	/// this is set.
	/// </summary>
	private bool m_isPaused = false;
	/// <summary>
	/// Set by focus loss or app pause and cleared on their return or by resumeGame; while set, the
	/// pause timer in Update stops counting.
	/// </summary>
	private bool m_isInterrupted = false;

	/// <summary>
	/// Pause timer split into a sub-second part, seconds and minutes; Update compares the minutes
	/// with minutesPausedAllowed.
	/// </summary>
	private float m_pauseDT = 0f;
	private int m_pauseSec = 0;
	private int m_pauseMin = 0;

	/// <summary>
	/// Read by the interrupt handlers and the reset paths; setCurrentPhase also runs the side
	/// effects of the new phase, while continueGame and processInterstitialAdBehavior write it
	/// directly.
	/// </summary>
	private MainScreenPhases m_currPhase = MainScreenPhases.MSP_MAIN;
	private GameScreens m_currScreen = GameScreens.GS_SPLASH;

	/// <summary>
	/// Multiplies the saved score multiplier in updateScore; stays 1 unless
	/// setAdditionalScoreMultiplier changes it.
	/// </summary>
	private int m_additionalScoreMultiplier = 1;


	/// <summary>
	/// Armed by resetGame or retryGame while the game is over and online; Update then shows the
	/// interstitial once it is ready or goes on after the timeout.
	/// </summary>
	private bool m_isForceShowingInterstitialAds;
	/// <summary>
	/// Seconds spent waiting for the interstitial, compared with adsInterstitialTimeout.
	/// </summary>
	private float m_forceShowInterstitialDT;

	/// <summary>
	/// Keeps LateUpdate from starting the Unity Ads load more than once; the reset paths clear it
	/// so a new load can start.
	/// </summary>
	private bool m_isUnityAdsChecked;
	/// <summary>
	/// Keeps LateUpdate from starting the AdMob load more than once while a video is ready.
	/// </summary>
	private bool m_isAdmobHadStartedLoading;
	private bool m_isNetworkAvailable;

	/// <summary>
	/// True while the interstitial opened by Start is on screen; it holds back the ad loading in
	/// LateUpdate and the forced ad in Update until processInterstitialAdBehavior clears it.
	/// </summary>
	private bool m_isIntroAdsShowing;

	//-- level segment
	private string m_currSegmentName = string.Empty;
	private string m_prevSegmentName = string.Empty;

	public string getPreviousScene()
	{
		return m_prevSegmentName;
	}
	
	public string getCurrentScene()
	{
		return m_currSegmentName;
	}
	
	/// <summary>
	/// Unloads the segment that loadNextRandomizedSegment moved into the previous slot.
	/// </summary>
	public static void unloadPreviousSegment()
	{
		Application.UnloadLevel(s_instance.m_prevSegmentName);
	}
	
	//-- level control
	public static void loadNextRandomizedSegment()
	{
		int segmentIndex = 0;
		
		// Random.Range with int arguments excludes the upper bound, so this draws indices 0 to
		// Count-2. The last entry is only reached when the draw repeats the current segment and
		// moves one step forward. With 4 segments the draw gives 0, 1 or 2, and a repeat of 2
		// becomes 3.
		segmentIndex = Random.Range(0, s_instance.segments.Count-1);
		
		s_instance.m_currPatternCtr++;
		
		s_instance.m_prevSegmentName = s_instance.m_currSegmentName;
		s_instance.m_currSegmentName = s_instance.segments[segmentIndex];
		
		// Avoids loading the same segment twice in a row by moving to the next index and wrapping
		// to 0 at the end. With a single segment the wrap gives the same name again.
		if(s_instance.m_prevSegmentName == s_instance.m_currSegmentName)
		{
			if(segmentIndex+1 == s_instance.segments.Count)
			{
				s_instance.m_currSegmentName = s_instance.segments[0];
			}
			else
			{
				s_instance.m_currSegmentName = s_instance.segments[segmentIndex+1];
			}
		}
		
		// Runs before the new segment loads.
		PowerupsSpawner.checkIfWouldSpawn();
		
		Application.LoadLevelAdditive(s_instance.m_currSegmentName);
	}
	
	//-- setters/getters
	public static int getTacoRushTier()
	{
		return s_instance.tacoRushTier;
	}

	public static void setAdditionalScoreMultiplier(int p_value)
	{
		s_instance.m_additionalScoreMultiplier = p_value;
	}

	public static MainScreenPhases getCurrentPhase()
	{
		return s_instance.m_currPhase;
	}
	
	/// <summary>
	/// Stores the phase first, so code reached from the switch already sees the new phase.
	/// </summary>
	public static void setCurrentPhase(MainScreenPhases p_mainScreenPhase, bool p_isForcedGameOver = false)
	{
		s_instance.m_currPhase = p_mainScreenPhase;

		switch(s_instance.m_currPhase)
		{
		case MainScreenPhases.MSP_MAIN: 
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				AudioManager.playBGM(AudioConstants.BGM_MP);

				// Int Range excludes 4, so this plays Idle_1, Idle_2 or Idle_3.
				int r = Random.Range(1, 4);
				MainCharacterAnimationController.playAnimation("Idle_" + r.ToString());

				break;
			}
		// Start of a run: clears the plus-five power, resets the energy drink cost and saves, then
		// resets the character, bull, obstacles and session data and keeps the screen awake.
		case MainScreenPhases.MSP_INITIAL:
			{
				SessionDataManager.getInstance().setIsPlusFivePowerActive(false);

				SaveManager.getSaveDataManager().setEnergyDrinkCost(1); //-- just incase soemthing was wrong
				SaveManager.save();

				MainCharacter.start();
				RagingBull.start();
				RollingObstaclesSpawner.reset();
				FlyingObstacleManager.reset();

				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				SessionDataManager.getInstance().reset();
				
				AudioManager.playBGM(AudioConstants.BGM_IP);
				
				break;
			}
		case MainScreenPhases.MSP_ACTION:
			{
				MainCharacter.run(0f);
				RagingBull.setIsLeftBehind(true);

				AudioManager.playBGM(AudioConstants.BGM_AP);

				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				
				break;
			}
		// With the HUD, a bump or trip offers the continue screen and being run over by the bull
		// goes to debriefing. Other character states show nothing here unless the game over was
		// forced.
		case MainScreenPhases.MSP_OVER:
			{
				if(getIsUIActive())
				{
					switch(MainCharacter.getCurrentState())
					{
					case MainCharacter.MainCharacterStates.MCS_BUMP:
					case MainCharacter.MainCharacterStates.MCS_TRIP:
						{
							ContinueUI.s_instance.showContinueScreen();
							break;
						}
					case MainCharacter.MainCharacterStates.MCS_BULL_RAN_OVER:
						{
							AdsDemo.getInstance().initializeAdMobAds();

							ActionPhaseUI.s_instance.gameObject.SetActive(true);

							Screen.sleepTimeout = SleepTimeout.SystemSetting;
							DebriefingScreenUI.s_instance.showDebriefingScreen();
							break;
						}
					}
				}

				// Forced game overs come from the pause timeout in Update; the pause screen is
				// hidden first so the debriefing is not covered.
				AudioManager.stopAllSfx();

				//-- during getting hit by bull from the back
				if(p_isForcedGameOver)
				{
					if(PauseUI.s_instance.gameObject.activeSelf)
					{
						PauseUI.s_instance.gameObject.SetActive(false);
					}

					AdsDemo.getInstance().initializeAdMobAds();

					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					DebriefingScreenUI.s_instance.showDebriefingScreen();
				}

				break;
			}
		}
	}	

	public static void setCurrentScreen(GameScreens p_screen)
	{
		s_instance.m_currScreen = p_screen;
	}

	/**
	 * This method is to save end stats like Score, missions to the save file
	 * 	
	 */	
	public static void saveEndStats()
	{
		// Only a higher session score replaces the top score; the session score and tacos are
		// still added to the running totals.
		if(SessionDataManager.getInstance().getScore() > SaveManager.getSaveDataManager().getTopScore())
		{
			SaveManager.getSaveDataManager().setTopScore(SessionDataManager.getInstance().getScore());
		}
		
		SaveManager.getSaveDataManager().addToScore(SessionDataManager.getInstance().getScore());
		SaveManager.getSaveDataManager().addToTacosCollectedCount(SessionDataManager.getInstance().getTacosCollectedCount());
		
		// Sets the single-run progress back to 0 after the run, then saves everything in one
		// write.
		MissionsManager.getInstance().setMissionProgress(ObjectiveActions.SINGLE_RUN, ObjectiveTargets.ANY,0);
		
		SaveManager.save();
	}
	
	public static bool getIsPaused()
	{
		return s_instance.m_isPaused;
	}

	//-- pause/resume/reset
	public static void pauseGame()
	{
		// The guard makes a second pause call do nothing, so the pause timer is not restarted.
		if(!s_instance.m_isPaused)
		{
			s_instance.m_isPaused = true;

			s_instance.m_pauseDT = 0f;
			s_instance.m_pauseSec = 0;
			s_instance.m_pauseMin = 0;

			AudioManager.stopAllSfx();

			s_instance.m_isPaused = true;
			
			MainCharacter.pause(true);
			RagingBull.pause(true);

			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
	
	public static void resumeGame()
	{
		// Clears the timer and the interrupt flag too, so a pause after this starts counting from
		// zero.
		if(s_instance.m_isPaused)
		{
			s_instance.m_pauseDT = 0f;

			s_instance.m_pauseSec = 0;
			s_instance.m_pauseMin = 0;

			s_instance.m_isInterrupted = false;

			s_instance.m_isPaused = false;
			
			MainCharacter.pause(false);
			RagingBull.pause(false);

			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	public static void continueGame()
	{
		// Sets the phase directly instead of through setCurrentPhase, so the action-phase music
		// and character run call are not repeated; the bull is reset and the character revived.
		s_instance.m_currPhase = MainScreenPhases.MSP_ACTION;	
		
		RagingBull.reset();
		MainCharacter.revive();
	}
	
	public static void resetGame()
	{
		// Online after a game over, the interstitial wait in Update is armed and the ad flags are
		// cleared so LateUpdate starts loading again; AdMob is asked to load if no interstitial is
		// ready yet. In every other case the reset happens at once.
		if(s_instance.m_isNetworkAvailable && s_instance.m_currPhase == MainScreenPhases.MSP_OVER)
		{
			s_instance.m_forceShowInterstitialDT = 0f;
			s_instance.m_isForceShowingInterstitialAds = true;

			s_instance.m_isAdmobHadStartedLoading = false;
			s_instance.m_isUnityAdsChecked = false;

			if(!AdsManager.isInterstitialReady())
			{
				AdsDemo.getInstance().initializeAdMobAds();
			}
		}
		else
		{
			processInterstitialAdBehavior();
		}
	}
	
	public static void retryGame()
	{
		if(s_instance.m_isNetworkAvailable && s_instance.m_currPhase == MainScreenPhases.MSP_OVER)
		{
			s_instance.m_forceShowInterstitialDT = 0f;
			s_instance.m_isForceShowingInterstitialAds = true;

			s_instance.m_isAdmobHadStartedLoading = false;
			s_instance.m_isUnityAdsChecked = false;

			if(!AdsManager.isInterstitialReady())
			{
				AdsDemo.getInstance().initializeAdMobAds();
			}
		}
		else
		{
			processInterstitialAdBehavior();
		}
	}


	//-- UI and features utility
	public static bool getIsUIActive()
	{
		// Only HUD_USE counts as active; any other option uses the test UI loaded in Awake.
		if(s_instance.hudOption == HudOptions.HUD_USE)
		{
			return true;
		}

		return false;
	}


	public static void showVideoAds()
	{
		if(AdsManager.isVideoReady())
		{
			AdsManager.showVideo(null);
			// The callbacks are registered only when a video was ready. A finished video continues
			// the run, while a failed or skipped one goes to debriefing.
			AdsManager.registerCallback(AdsEventIds.ON_VIDEO_FINISHED, onVideoAdsFinished);
			AdsManager.registerCallback(AdsEventIds.ON_VIDEO_FAILED, onVideoAdsFailed);
			AdsManager.registerCallback(AdsEventIds.ON_VIDEO_SKIPPED, onVideoAdsSkipped);
		}
	}

	public static void onVideoAdsFinished()
	{
		continueGame();
	}

	public static void onVideoAdsFailed()
	{
		DebriefingScreenUI.s_instance.showDebriefingScreen();
	}

	public static void onVideoAdsSkipped()
	{
		DebriefingScreenUI.s_instance.showDebriefingScreen();
	}

	public static void showInterstitialAds()
	{
		// When no interstitial is ready, nothing is shown and no callback fires; the caller has to
		// go on by another path, as Start and Update do.
		if(AdsManager.isInterstitialReady())
		{
			AdsManager.showInterstitial(null);
			AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FINISHED, onInterstitialAdsFinished);
			AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FAILED, onInterstitialAdsFailed);
		}
	}

	public static void onInterstitialAdsFinished()
	{
		processInterstitialAdBehavior();
	}

	public static void onInterstitialAdsFailed()
	{
		processInterstitialAdBehavior();
	}

	//-- for behaviour
	private static void processInterstitialAdBehavior() 
	{
		// Clears the forced ad and intro ad state first, so Update and LateUpdate stop waiting on
		// ads.
		s_instance.m_isForceShowingInterstitialAds = false;
		s_instance.m_forceShowInterstitialDT = 0f;

		s_instance.m_isIntroAdsShowing = false;

		//-- for retry
		if(SaveManager.getSaveDataManager().getSaveData().isGameRetry)
		{
			// Both segments are unloaded before one new segment is loaded, so after this the
			// previous slot holds a name that was already unloaded.
			Application.UnloadLevel(s_instance.m_prevSegmentName);
			Application.UnloadLevel(s_instance.m_currSegmentName);
			
			// The counter starts again at 0; loadNextRandomizedSegment then raises it to 1.
			s_instance.m_currPatternCtr = 0;
			s_instance.m_isPaused = false;
			
			loadNextRandomizedSegment();

			s_instance.m_currPhase = MainScreenPhases.MSP_INITIAL;
			
			if(DebriefingScreenUI.s_instance != null && DebriefingScreenUI.s_instance.gameObject.activeSelf)
			{
				DebriefingScreenUI.s_instance.gameObject.SetActive(false);
			}		

			if(ActionPhaseUI.s_instance != null && ActionPhaseUI.s_instance.gameObject.activeSelf)
			{
				ActionPhaseUI.s_instance.gameObject.SetActive(false);
			}
			
			SessionDataManager.getInstance().reset();
			
			SaveManager.getSaveDataManager().getSaveData().isGameRetry = false;
			SaveManager.save();
			
			MainCharacter.reset();
			RagingBull.reset();
			
			if(MainMenuUI.s_instance != null)
			{
				MainMenuUI.s_instance.reset();
			}

			int r = Random.Range(1, 4);
			MainCharacterAnimationController.playAnimation("Idle_" + r.ToString());

			setCurrentPhase(MainScreenPhases.MSP_INITIAL, false);

			// On retry, the main menu, if shown, is swapped for the initial phase UI so the player
			// goes straight into a new run.
			if(MainMenuUI.s_instance != null && InitialPhaseUI.s_instance != null && MainMenuUI.s_instance.gameObject.activeSelf)
			{
				MainMenuUI.s_instance.gameObject.SetActive(false);
				InitialPhaseUI.s_instance.gameObject.SetActive(true);
			}
		}
		else
		{
			// The non-retry branch does the same reset but ends in the main phase with the menu
			// kept.
			Application.UnloadLevel(s_instance.m_prevSegmentName);
			Application.UnloadLevel(s_instance.m_currSegmentName);
			
			s_instance.m_currPatternCtr = 0;
			s_instance.m_isPaused = false;
			
			loadNextRandomizedSegment();
			
			if(DebriefingScreenUI.s_instance != null && DebriefingScreenUI.s_instance.gameObject.activeSelf)
			{
				DebriefingScreenUI.s_instance.gameObject.SetActive(false);
			}

			if(ActionPhaseUI.s_instance != null && ActionPhaseUI.s_instance.gameObject.activeSelf)
			{
				ActionPhaseUI.s_instance.gameObject.SetActive(false);
			}
			
			SessionDataManager.getInstance().reset();
			
			SaveManager.getSaveDataManager().getSaveData().isGameRetry = false;
			SaveManager.save();
			
			MainCharacter.reset();
			RagingBull.reset();
			
			if(MainMenuUI.s_instance != null)
			{
				MainMenuUI.s_instance.reset();
			}

			int r = Random.Range(1, 4);
			MainCharacterAnimationController.playAnimation("Idle_" + r.ToString());

			// Entering the main phase restores system sleep, plays the main music and chooses
			// another idle animation.
			setCurrentPhase(MainScreenPhases.MSP_MAIN, false);
		}
	}
	
	private void LateUpdate()
	{
		// Nothing loads while the intro interstitial is up. Unity Ads loads once when no video is
		// ready and the network is up; AdMob loads once after a video becomes ready.
		if(!m_isIntroAdsShowing)
		{
			if(!AdsManager.isVideoReady() && !m_isUnityAdsChecked && m_isNetworkAvailable)
			{
				m_isAdmobHadStartedLoading = false;
			
				m_isUnityAdsChecked = true;
				AdsDemo.getInstance().initializeUnityAds();
			}

			if(!m_isAdmobHadStartedLoading && AdsManager.isVideoReady())
			{
				m_isAdmobHadStartedLoading = true;
				AdsDemo.getInstance().initializeAdMobAds();
			}
		}
	}

	
	private void Update()
	{
		// Checked every frame; only carrier data or local network counts as available.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			m_isNetworkAvailable = true;
		}
		else
		{
			m_isNetworkAvailable = false;
		}

		// Score builds only while not paused and the character is moving.
		if(!m_isPaused)
		{
			if(MainCharacter.getCurrentSpeed() > 0)
			{
				updateScore();
			}
		}
		else if(m_isPaused && !m_isInterrupted)
		{
			// Each second restarts the sub-second part at 0, which drops any overshoot. With
			// minutesPausedAllowed 2, the game is forced over after 120 counted seconds; a value
			// of 0 still waits one full minute because the check runs only when a minute ends.
			m_pauseDT += Time.deltaTime;

			if(m_pauseDT >= 1f)
			{
				m_pauseDT = 0f;
				m_pauseSec++;

				if(m_pauseSec >= 60)
				{
					m_pauseSec = 0;
					m_pauseMin++;

					if(m_pauseMin >= minutesPausedAllowed)
					{
						m_pauseMin = 0;
						setCurrentPhase(MainScreenPhases.MSP_OVER, true);
					}
				}
			}
		}

		//-- for retry
		if(!m_isIntroAdsShowing && m_isForceShowingInterstitialAds)
		{
			// The forced interstitial is shown as soon as it is ready. Otherwise, after
			// adsInterstitialTimeout seconds, for example 10, the reset goes ahead without it.
			if(AdsManager.isInterstitialReady())
			{
				m_isForceShowingInterstitialAds = false;
				showInterstitialAds();
			}
			else
			{
				// Waits up to adsInterstitialTimeout seconds for the interstitial, then goes on without it.
				m_forceShowInterstitialDT += Time.deltaTime;
				if(m_forceShowInterstitialDT >= adsInterstitialTimeout)
				{
					processInterstitialAdBehavior();
				}
			}
		}
	}
	
	private void Awake()
	{
		// The scenes load additively beside this one. With the HUD, the MainCamera object is
		// destroyed before the HUD scene loads.
		Application.LoadLevelAdditive(MainConstants.SCENE_SAVE);

		if(hudOption == HudOptions.HUD_USE)
		{
			Destroy(GameObject.Find("MainCamera"));
			Application.LoadLevelAdditive(MainConstants.SCENE_HUD);
		}
		else
		{
			Application.LoadLevelAdditive(MainConstants.SCENE_TEST_UI);
		}

		Application.LoadLevelAdditive(MainConstants.SCENE_AUDIO);
		Application.LoadLevelAdditive(MainConstants.SCENE_MISSION);
		
		// A later instance does not replace the first, so static calls keep reaching the first
		// GameManager.
		if(GameManager.s_instance == null)
		{
			GameManager.s_instance = this;
		}
	}

	// Use this for initialization
	void Start()
	{
		if(UIManager.getInstance() != null)
		{
			UIManager.getInstance().displayAll();
		}
				
		// Cheat mode writes large taco and energy drink stocks into the save data at startup.
		if(cheatOptions == CheatOptions.CHEAT_USE)
		{
			SaveManager.getSaveDataManager().setTacosTotalCount(99999);
			SaveManager.getSaveDataManager().setEnergyDrinkStockCount(9999);
		}
		
		// At launch a ready interstitial becomes the intro ad, and its finish or fail callback
		// does the first segment load. Without one, the first load happens at once.
		if(AdsManager.isInterstitialReady())
		{
			m_isIntroAdsShowing = true;

			showInterstitialAds();
		}
		else
		{
			processInterstitialAdBehavior();
		}
	}

	//-- tracking purposes
	private void OnApplicationFocus(bool p_isFocused) 
	{
		// Focus and pause events share m_isInterrupted, so only the first of them sends the
		// tracking event and, during the action phase, opens the pause screen and cancels any
		// resume countdown.
		if(!p_isFocused)
		{
			if(!m_isInterrupted)
			{	
				m_isInterrupted = true;
				
				TrackingUtil.sendAppInterruptEvent(s_instance.m_currScreen);
				
				if(s_instance.m_currPhase == MainScreenPhases.MSP_ACTION)
				{
					PauseUI.s_instance.showPauseScreen();
					ResumeCountdown.s_instance.cancelResumeCountdown();
					
					GameManager.pauseGame();
				}
			}
		}
		else
		{
			if(m_isInterrupted)
			{
				TrackingUtil.sendAppResumeEvent();
				m_isInterrupted = false;
			}
		}
	}
	
	private void OnApplicationPause(bool p_isPaused) 
	{
		// Same handling as OnApplicationFocus; whichever event comes first handles the interrupt
		// and the matching return sends the resume event.
		if(p_isPaused)
		{
			if(!m_isInterrupted)
			{	
				m_isInterrupted = true;
				
				TrackingUtil.sendAppInterruptEvent(s_instance.m_currScreen);
				
				if(s_instance.m_currPhase == MainScreenPhases.MSP_ACTION)
				{
					PauseUI.s_instance.showPauseScreen();
					ResumeCountdown.s_instance.cancelResumeCountdown();
					
					GameManager.pauseGame();
				}
			}
		}
		else
		{
			if(m_isInterrupted)
			{
				TrackingUtil.sendAppResumeEvent();
				m_isInterrupted = false;
			}
		}
	}
	
	private void OnApplicationQuit()
	{
		// On quit the single-run score and board progress go back to 0, each completed mission is
		// replaced with a new one and its status is reset, and then the save is written.
		if(MissionsManager.getInstance() != null)
		{
			MissionsManager.getInstance().setMissionProgress(ObjectiveActions.SINGLE_RUN, ObjectiveTargets.SCORE_VALUE, 0);
			MissionsManager.getInstance().setMissionProgress(ObjectiveActions.SINGLE_RUN, ObjectiveTargets.POWER_HOMBREBOARD, 0);
			
			for(int i = 0; i < SaveManager.getSaveDataManager().getMissions().Length; i++)
			{
				if(SaveManager.getSaveDataManager().getMissionComplete(i))
				{
					MissionsManager.getInstance().setNewMission(i);
					SaveManager.getSaveDataManager().resetMissionStatus(i);
				}
			}
		}
		
		SaveManager.save();
	}
	
	public int getCurrentLoadedPatternsCount()
	{
		return m_currPatternCtr;
	}
	
	//-- for updating score, internal usage only
	private void updateScore()
	{
		// One tick for each meter run: at 10 m/s the interval is 0.1 s. Resetting to 0 drops any
		// overshoot, and a frame adds at most one tick.
		float scoreInterval = 1f/MainCharacter.getCurrentMeterPerSecond();

		m_scoreDT += Time.deltaTime;

		if(m_scoreDT > scoreInterval)
		{
			m_scoreDT = 0f;

			int multiplier = SaveManager.getSaveDataManager().getScoreMultiplier();	
			
			if(SessionDataManager.getInstance().getIsPlusFivePowerActive())
			{
				// With the plus-five power, 5 is added to the combined multiplier: m_scorePerMeter
				// 2 with multipliers 1 and 1 gives 2*(1+5)=12 rather than 2. The without-power
				// objective gets nothing in this branch.
				int score = m_scorePerMeter * (multiplier*m_additionalScoreMultiplier + 5);
				
				SessionDataManager.getInstance().addToScore(score);
				
				MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.SCORE, ObjectiveTargets.SCORE_VALUE, score);
				MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.SINGLE_RUN, ObjectiveTargets.SCORE_VALUE, score);
				if(MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_RUN)
				{
					MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.WITHOUT_JUMPING, ObjectiveTargets.SCORE_VALUE, score);
				}
			}
			else
			{
				// The normal tick is 2*(1*1)=2 with the defaults. Every tick adds to the score and
				// single-run objectives, the no-power objective while no power is active, and the
				// no-jump objective while the character is in the run state.
				int score = m_scorePerMeter * (multiplier*m_additionalScoreMultiplier);

				SessionDataManager.getInstance().addToScore(score);
				
				MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.SCORE, ObjectiveTargets.SCORE_VALUE, score);
				MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.SINGLE_RUN, ObjectiveTargets.SCORE_VALUE, score);
				if(MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NONE)
				{
					MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.WITHOUT_POWER, ObjectiveTargets.SCORE_VALUE, score);
				}
				
				if(MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_RUN)
				{
					MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.WITHOUT_JUMPING, ObjectiveTargets.SCORE_VALUE, score);
				}
			}
		}
	}
}
