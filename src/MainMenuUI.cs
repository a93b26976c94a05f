using UnityEngine.UI;
using UnityEngine;

using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.MainEnums;

/// <summary>
/// Main menu UI.
/// </summary>
public class MainMenuUI : MonoBehaviour
{
	public static MainMenuUI s_instance;
	[SerializeField] private GameObject m_elementsToGoUp;
	[SerializeField] private GameObject m_playButton;
	[SerializeField] private GameObject m_score;
	[SerializeField] private float m_speed = 0;
	[SerializeField] private float m_uiMovementBorder = 0;
	private float m_topHudPositionAtY;
	private float m_playBtnPositionAtY;
	private float m_amountToMove = 0;

	private Vector2 m_elementsToGoUpPos = Vector2.zero;
	private Vector2 m_playBtnPos = Vector2.zero;
	private Vector2 m_scoreBoardPos = Vector2.zero;

	private bool m_startMovingUi = false;
	private bool m_moveScore = false;

	[SerializeField] private Button[] m_mmButtons;

	private void Start()
	{
		s_instance = this;

		if(SaveManager.getSaveDataManager().getSaveData().isGameRetry)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
		}
		refreshBestScore();

		// Start positions are cached so reset can put the elements back after they slide away.
		m_elementsToGoUpPos = m_elementsToGoUp.transform.position;
		m_playBtnPos = m_playButton.transform.position;
		m_scoreBoardPos = m_score.transform.position;

		// Send tracking details
		TrackingUtil.sendScreenEnter(GameEnums.GameScreens.GS_MAIN);
		GameManager.setCurrentScreen(GameEnums.GameScreens.GS_MAIN);
	}
	
	private void Update()
	{
		m_amountToMove = m_speed * Time.deltaTime;
		
		if(m_startMovingUi)
		{
			moveMainMenuUI();
			uiBorderCheck();
		}
		
		// The score board scrolls with the character, so it freezes while the game is paused.
		if (m_moveScore && !GameManager.getIsPaused())
		{
			moveBestScore();
		}
		
		setButtonsInteractable(!m_startMovingUi);
	}
	
	private void moveBestScore()
	{
		// -1 marks no movement; in any other animation or power the board stays still this frame.
		float moveAmount = -1;
		if(MainCharacterAnimationController.getCurrentAnimation() == "Run" 
		   || MainCharacterAnimationController.getCurrentAnimation() == "Jump")
		{
			moveAmount = m_amountToMove;
		}
		else if(MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH)
		{
			moveAmount = MainCharacterPower.getInstance().normalDashSpeed * Time.deltaTime;
		}
		else if(MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH)
		{
			moveAmount = MainCharacterPower.getInstance().megaDashSpeed * Time.deltaTime;
		}
		
		if(moveAmount > -1)
		{
			m_score.transform.Translate(Vector3.left * moveAmount);
		}
		
		// Once past x = -1500 the board is off screen and stops moving until reset.
		if(m_score.transform.position.x < -1500){
			m_moveScore = false;
		}
	}
	
	/// <summary>
	/// Moves the main menu user interface.
	/// </summary>
	private void moveMainMenuUI()
	{
		m_elementsToGoUp.transform.Translate(Vector3.up * m_amountToMove);
		m_playButton.transform.Translate(Vector3.down * m_amountToMove);
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void reset()
	{
		this.gameObject.SetActive(true);
		m_amountToMove = 0;
		m_startMovingUi = false;
		m_moveScore = false;
		
		m_elementsToGoUp.transform.position = m_elementsToGoUpPos;
		m_playButton.transform.position = m_playBtnPos;
		m_score.transform.position = m_scoreBoardPos;
		
		refreshBestScore();
	}

	/// <summary>
	/// Detects if Play button is pressed, if yes, move the MainMenuUI and, once the tutorial has been shown, change the phase to initial. 
	/// </summary>
	/// <param name="p_isPlayPressed">If set to <c>true</c> p_is play pressed.</param>
	public void isPlayButtonPressed(bool p_isPlayPressed)
	{
		m_startMovingUi = p_isPlayPressed;
		// Without the tutorial flag the phase does not change here; the help screen must be
		// dismissed first.
		if(SaveManager.getSaveDataManager().getHasShownTutorial()){
			GameManager.setCurrentPhase(GameEnums.MainScreenPhases.MSP_INITIAL, false);
		}
	}
	
	/// <summary>
	/// Detects if the MainMenuUI has reached its border while help is hidden; if so, it stops moving and shows the initial phase.
	/// </summary>
	private void uiBorderCheck()
	{
		// Waits for the help screen to close so the initial phase does not open under the
		// tutorial.
		if(m_uiMovementBorder <= m_elementsToGoUp.transform.position.y && !(HelpUI.s_instance.gameObject.activeSelf))
		{
			InitialPhaseUI.s_instance.gameObject.SetActive(true);
			m_moveScore = true;
			m_startMovingUi = false;
		}
	}

	/// <summary>
	/// Detect the MainMenuUI.
	/// </summary>
	/// <returns><c>true</c>, if main menu UI moving was ised, <c>false</c> otherwise.</returns>
	public bool isMainMenuUIMoving
	{	
		get
		{
			return m_startMovingUi;
		}
	}
	
	/// <summary>
	/// Makes an array of buttons interactable to tell the game if a button is pressed or not.
	/// </summary>
	/// <param name="p_isInteractable">If set to <c>true</c> button is interactable and pressable.</param>
	private void setButtonsInteractable(bool p_isInteractable)
	{
		// Exactly the first four buttons are toggled, so m_mmButtons needs at least four entries.
		for(int i=0; i<=3; i++)
		{
			m_mmButtons[i].interactable = p_isInteractable;
		}
	}


	/// <summary>
	/// Refreshes the top score and shows it in the UI.
	/// </summary>
	private void refreshBestScore()
	{
		foreach(Transform child in this.transform)
		{
			if(child.name == "BestScore")
			{
				foreach (Transform scoreChild in child.transform) 
				{
					if(scoreChild.name == "mm_bestscore")
					{
						Text topScoreLabel = scoreChild.gameObject.GetComponent<Text>();
						int savedTopScore = SaveManager.getSaveDataManager().getTopScore();
						topScoreLabel.text = savedTopScore.ToString();
					}
				}
			}
		}
	}
}
