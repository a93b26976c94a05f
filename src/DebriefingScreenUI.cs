/*
 * Shows the results screen after a run, then animates completed missions one at a time.
 * showDebriefingScreen switches music and tracking to the results screen, fills the score and taco
 * text, sets the best-score stamp, lists the mission descriptions and calls checkMissionList to
 * find the first completed mission. Update then takes each one through a one-second checkbox fill,
 * a MissionTransition, and replacement by a new mission while that transition waits.
 * stopAnimations skips the sequence by replacing every completed mission at once.
 */
using UnityEngine;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using UnityEngine.UI;
using Assets.Utils.Audio;

public class DebriefingScreenUI : MonoBehaviour 
{
	private const string CHILD_SCORE 			= "score";
	private const string SCORE_CHILD_SCORE_TEXT 	= "dbr_scroreinfo_scoreCount";
	private const string SCORE_CHILD_TACOS_TEXT 	= "dbr_scroreinfo_tacosCount";
	private const string BEST_SCORE_STAMP		= "stamp";
	public static DebriefingScreenUI s_instance;
	
	[SerializeField] private Text[] m_missions;
	[SerializeField] private MissionTransition[] m_missionTransitions;
	[SerializeField] private Image[] m_missionCheckBoxes;
	
	
	private Text m_txtScore;
	private Text m_txtTacos;
	private GameObject m_objBestStamp;
	/// <summary>
	/// -1 keeps Update idle until the screen is first shown; a value equal to the mission count
	/// also stops it.
	/// </summary>
	private int m_currentMission = -1;
	private bool m_isCheckAnimating = false;
	private bool m_isMissionAnimating = false;
	private float m_checkFillTimeElapsed = 0.0f;
	
	
	public void showDebriefingScreen()
	{
		AudioManager.stopCurrentBGM();
		AudioManager.playBGM(AudioConstants.BGM_RESULTS);
		
		this.gameObject.SetActive(true);
		TrackingUtil.sendScreenExit(GameEnums.GameScreens.GS_ACTION);
		TrackingUtil.sendScreenEnter(GameEnums.GameScreens.GS_DEBRIEFING);
		GameManager.setCurrentScreen(GameEnums.GameScreens.GS_DEBRIEFING);
		
		int totalScore = SessionDataManager.getInstance().getScore();
		int totalTacos = SessionDataManager.getInstance().getTacosCollectedCount();
		
		m_txtScore.text = totalScore.ToString();
		m_txtTacos.text = totalTacos.ToString();
		
		TrackingUtil.sendGameCompleteEvent(totalTacos, totalScore);
		
		int tacosBefore = SaveManager.getSaveDataManager().getTacosTotalCount();
		int energyDrinksBefore = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
		
		// The energy drink count is sent unchanged on both sides, so only the taco balance moves,
		// e.g. 120 before and 120 + 35 = 155 after.
		TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosBefore, tacosBefore + totalTacos, energyDrinksBefore, energyDrinksBefore, "Completed Run");
		
		// This reads the saved top score before GameManager.saveEndStats runs at the end of the
		// method, so the order of these steps decides what the stamp compares against.
		if(SessionDataManager.getInstance().getScore() > SaveManager.getSaveDataManager().getTopScore())
		{
			m_objBestStamp.SetActive(true);
		}
		else
		{
			m_objBestStamp.SetActive(false);
		}
		
		// m_missions must hold at least as many entries as there are missions; a negative
		// objective number marks an empty slot with blank text.
		for(int i=0; i<SaveManager.getSaveDataManager().getMissions().Length; i++)
		{
			int objectiveNumber = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
			
			if(objectiveNumber >= 0)
			{
				m_missions[i].text = MissionsManager.getInstance().objectiveDescriptions[objectiveNumber].ToString();
			}
			else
			{
				m_missions[i].text = string.Empty;
			}
		}
		
		m_currentMission = 0;
		m_isCheckAnimating = false;
		m_isMissionAnimating = false;
		checkMissionList();
		
		ActionPhaseUI.s_instance.resetCounterValues();

		GameManager.saveEndStats();
	}
	
	public void stopAnimations()
	{
		// Completed missions are replaced and their status reset at once, so a later
		// checkMissionList will not pick them again; every checkbox is emptied and every
		// transition ended.
		for(int i=0; i<SaveManager.getSaveDataManager().getMissions().Length; i++)
		{
			if(SaveManager.getSaveDataManager().getMissionComplete(i))
			{
				MissionsManager.getInstance().setNewMission(i);
				SaveManager.getSaveDataManager().resetMissionStatus(i);
				int objectiveNumber = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
				if(objectiveNumber>=0)
				{
					m_missions[i].text = MissionsManager.getInstance().objectiveDescriptions[objectiveNumber].ToString();
				}
				else
				{
					m_missions[i].text = string.Empty;
				}
			}
			
			m_missionCheckBoxes[i].fillAmount = 0.0f;
			m_missionTransitions[i].endTransition();
		}
		
		m_isCheckAnimating = false;
		m_isMissionAnimating = false;
		m_currentMission = 0;
	}
	
	private void Start()
	{
		s_instance = this;
		this.gameObject.SetActive(false);
		foreach (Transform child in this.transform) 
		{
			if(child.name == CHILD_SCORE)
			{
				foreach (Transform scoreChild in child.transform) 
				{
					if(scoreChild.name == SCORE_CHILD_SCORE_TEXT)
					{
						m_txtScore = scoreChild.gameObject.GetComponent<Text>();
					}
					
					if(scoreChild.name == SCORE_CHILD_TACOS_TEXT)
					{
						m_txtTacos = scoreChild.gameObject.GetComponent<Text>();
					}
					
					if(scoreChild.name == BEST_SCORE_STAMP)
					{
						m_objBestStamp = scoreChild.gameObject;
					}
				}
				// Only the first direct child named score is searched; the three fields stay null
				// if it or any of its entries is absent.
				break;
			}
		}
	}
	
	private void Update()
	{
		if( m_currentMission >= 0 && m_currentMission < SaveManager.getSaveDataManager().getMissions().Length )
		{
			if(m_isCheckAnimating)
			{
				m_checkFillTimeElapsed += Time.deltaTime;
				// fillAmount follows elapsed time, so the fill runs from 0 to 1 over one second;
				// clamping to 1.0 keeps the last frame from overshooting.
				if(m_checkFillTimeElapsed > 1.0f)
				{
					m_checkFillTimeElapsed = 1.0f;
					m_isCheckAnimating = false;
					m_missionTransitions[m_currentMission].beginTransition();
					m_isMissionAnimating = true;
				}
				m_missionCheckBoxes[m_currentMission].fillAmount = m_checkFillTimeElapsed;
			}
			
			if(m_isMissionAnimating)
			{
				// When the transition reports it is waiting, the mission is swapped for a new one,
				// its text updated and its checkbox cleared before the transition is told to
				// continue.
				if(m_missionTransitions[m_currentMission].getIsWaiting())
				{
					MissionsManager.getInstance().setNewMission(m_currentMission);
					SaveManager.getSaveDataManager().resetMissionStatus(m_currentMission);
					int objectiveNumber = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(m_currentMission);
					if(objectiveNumber>=0)
					{
						m_missions[m_currentMission].text = MissionsManager.getInstance().objectiveDescriptions[objectiveNumber].ToString();
					}
					else
					{
						m_missions[m_currentMission].text = string.Empty;
					}
					m_missionCheckBoxes[m_currentMission].fillAmount = 0.0f;
					m_missionTransitions[m_currentMission].continueTransition();
				}
				else if(!m_missionTransitions[m_currentMission].getIsTransitioning())
				{
					m_isMissionAnimating = false;
					m_currentMission++;
					checkMissionList();
				}
			}
		}
	}
	
	private void checkMissionList()
	{
		bool checkingMission = false;
		// Advances m_currentMission to the next completed mission and arms its check animation;
		// with three missions where only index 1 is complete, it skips 0 and stops at 1, and after
		// that mission's transition it moves past 2 to 3, which ends the sequence.
		while(!checkingMission && m_currentMission < SaveManager.getSaveDataManager().getMissions().Length)
		{
			if(SaveManager.getSaveDataManager().getMissionComplete(m_currentMission))
			{
				m_isCheckAnimating = true;
				m_checkFillTimeElapsed = 0.0f;
				checkingMission = true;
			}
			else
			{
				m_currentMission++;
			}
		}
	}

}
