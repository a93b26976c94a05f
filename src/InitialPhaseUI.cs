using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;


/// <summary>
/// Initial Phase's User Interface.
/// </summary>
public class InitialPhaseUI : MonoBehaviour 
{
	public static InitialPhaseUI s_instance;
	
	private EventSystem m_eventSystem;
	[SerializeField] private float m_secondsTilInitPhaseHide;
	[SerializeField] private float m_time = 0;
	private const float m_initialPhaseDip = 0;
	private float m_amountToMove = 0;
	
	[SerializeField] private Button m_normalDashBtn;
	[SerializeField] private Button m_megaDashBtn;
	[SerializeField] private Button m_plusFiveBtn;
	[SerializeField] private float m_hideSpeed;
	[SerializeField] private float m_uiMovementBorder = 0;
	[SerializeField] private Text[] m_missions;

	[SerializeField] private float m_retryDelayTime = 0;
	[SerializeField] private bool m_triggeredAtRetry = false;

	private float m_timeAtDelay = 0;

	private bool m_playerClickedOutside = false;
	private bool m_hideInitialPhase = false;


	/// <summary>
	/// Start this instance.
	/// Checks if the game is a retry. If this is true it shows the initial phase otherwise it turns
	/// the initial phase off.
	/// </summary>
	private void Start ()
	{
		// On a retry the main menu is skipped and this panel shows straight away, after the retry
		// delay.
		if(SaveManager.getSaveDataManager().getSaveData().isGameRetry)
		{
			m_triggeredAtRetry = true;
		}
		else
		{
			this.gameObject.SetActive(false);
		}

		s_instance = this;
		m_eventSystem = EventSystem.current;
		m_time = 0;
		if(SaveManager.getSaveDataManager().getSaveData().isGameRetry)
		{
            // The retry flag is cleared and saved so the next launch starts at the main menu.
            SaveManager.getSaveDataManager().getSaveData().isGameRetry = false;
            SaveManager.save();
			
			GameManager.setCurrentPhase(GameEnums.MainScreenPhases.MSP_INITIAL, false);
		}
	}
	
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		m_time = 0;
		foreach (Transform child in this.transform) 
		{
			// The taco label is found by child names "GameObject" and "text_tacos".
			if(child.name == "GameObject")
			{
				foreach (Transform tacosChild in child.transform) 
				{
					if(tacosChild.name == "text_tacos")
					{
						Text tacosLabel = tacosChild.gameObject.GetComponent<Text>();
						int savedTacosCount = SaveManager.getSaveDataManager().getTacosTotalCount();
						tacosLabel.text = savedTacosCount.ToString();
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Updates the Initial Phase.
	/// Shows the missions, updates the power up buttons and moves the initial phase UI.
	/// </summary>
	private void Update()
	{
		if(this.gameObject.activeSelf)
			showMissions();
		
		// The panel hides after m_secondsTilInitPhaseHide of idle time at rest, or on a click
		// outside.
		if(m_time > m_secondsTilInitPhaseHide || m_playerClickedOutside)
		{
			m_hideInitialPhase = true;
		}

		setPowerUpButtonState();
		showInitialPhaseUI();
	}

	
	/// <summary>
	/// Sets the power up buttons active status. if active clickable, if not it is greyed out.
	/// </summary>
	private void setPowerUpButtonState()
	{
		// Buttons are interactable only if you have enough tacos
		float tacos =  SaveManager.getSaveDataManager().getTacosTotalCount();
		// Tacos cost thresholds: 500 for normal dash, 1000 for mega dash, 2000 for plus five.
		if(tacos >= 500)
		{
			m_normalDashBtn.interactable = true;
		}
		else
		{
			m_normalDashBtn.interactable = false;
		}
		if(tacos >= 1000)
		{
			m_megaDashBtn.interactable = true;
		}
		else
		{
			m_megaDashBtn.interactable = false;
		}
		if(tacos >= 2000)
		{
			m_plusFiveBtn.interactable = true;
		}
		else
		{
			m_plusFiveBtn.interactable = false;
		}
	}
	
	
	/// <summary>
	/// Fetches the missions and display the relative information of the mission.
	/// </summary>
	private void showMissions()
	{
		for(int i=0; i<(SaveManager.getSaveDataManager().getMissions().Length); i++)
		{
			int objectiveNumber = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
			// As on the results screen, a negative objective number marks an empty slot, which shows
			// blank text.
			m_missions[i].text = objectiveNumber < 0 ? string.Empty : MissionsManager.getInstance().objectiveDescriptions[objectiveNumber].ToString();
		}
	}


	/// <summary>
	/// Slowly hides the initial UI once the character is clicked or any other button is clicked.
	/// Once the UI is hidden the scene goes to the main game screen
	/// </summary>
	private void showInitialPhaseUI()
	{
		if(m_triggeredAtRetry)
		{
			m_timeAtDelay += Time.deltaTime;
			if(m_timeAtDelay < m_retryDelayTime)
			{
				return;
			}
			m_triggeredAtRetry = false;
		}
		
		m_amountToMove = m_hideSpeed * Time.deltaTime;
		
		if(m_hideInitialPhase)
		{
			this.transform.Translate(Vector3.up * m_amountToMove);
			
			if(m_uiMovementBorder <= this.transform.position.y)
			{
				// The switch to the action phase waits for the "Startled" animation to finish, so
				// the panel may sit above the border for several frames.
				if (MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Startled"))
				{
					TrackingUtil.sendScreenExit(GameEnums.GameScreens.GS_INITIAL);
					TrackingUtil.sendScreenEnter(GameEnums.GameScreens.GS_ACTION);
					GameManager.setCurrentScreen(GameEnums.GameScreens.GS_ACTION);
					
					ActionPhaseUI.s_instance.gameObject.SetActive(true);
					GameManager.setCurrentPhase(GameEnums.MainScreenPhases.MSP_ACTION, false);
					this.gameObject.SetActive(false);
					m_playerClickedOutside = false;
					m_hideInitialPhase = false;
				}
			}
		}
		else
		{
			// The idle timer only runs once the panel has slid down to its rest height.
			if(transform.position.y <= m_initialPhaseDip){
				initialPhaseTimer();
			}
			else
			{
				this.transform.Translate(Vector3.down * m_amountToMove);
				if(transform.position.y <= m_initialPhaseDip){
					// Snaps to the rest height so an overshoot from a large frame step does not
					// leave it below.
					transform.position = new Vector2(transform.position.x, m_initialPhaseDip);
				} 
			}
		}
	}


	/// <summary>
	/// Advances the phase timer.
	/// </summary>
	private void initialPhaseTimer()
	{
		m_time += Time.deltaTime;
	}
	
	public void playerClickOutside()
	{
		// A click outside makes the character jump and starts hiding the panel.
		MainCharacter.jump();
		m_playerClickedOutside = true;
	}
}
