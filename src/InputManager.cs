/*
 * Turns mouse or single-touch input into run actions, and maps the Escape key to back navigation.
 * During the action phase, Update runs touch, swipe and release handling in that order every
 * frame. A press that is not over UI starts a gesture and makes the character jump. A drag that is
 * long and quick enough is classified once into a swipe that slides or rushes. Releasing the
 * button clears the gesture. Escape is checked in every phase and closes the topmost open popup or
 * screen, or pauses or resumes a run.
 */
using UnityEngine;
using Assets.Gameplay.GameEnums;
using UnityEngine.EventSystems;


public class InputManager : MonoBehaviour {

	[Tooltip("This is the minimum distance between one touch point of mouse to another to be considered as a swipe gesture")]
	public float gestureSwipeMaxTime;
	[Tooltip("This is the max time between one touch point of mouse to another to be considered as a swipe gesture")]
	public float gestureSwipeMinDistance;

	public enum SwipeDirection{
		SWIPE_NONE, SWIPE_UP, SWIPE_RIGHT, SWIPE_DOWN, SWIPE_LEFT
	}

	/// <summary>
	/// Start and latest pointer positions come from Camera.main.ScreenToWorldPoint, so swipe
	/// distances are measured in world units.
	/// </summary>
	private Vector2 m_touchStartPt = Vector2.zero;
	private Vector2 m_touchCurrPt = Vector2.zero;
	/// <summary>
	/// Stays SWIPE_NONE until a swipe is recognized; any other value stops onSwipe from classifying
	/// again during the same press.
	/// </summary>
	private SwipeDirection m_swipeDir;
	/// <summary>
	/// Set on press and cleared on release; while it is true onTouch ignores the held button, so
	/// one press gives one jump.
	/// </summary>
	private bool m_isScreenTouched;
	private float m_touchStartTime;
	private float m_touchCurrTime;
	private EventSystem m_hud;
	
	private void resetValues(){
		m_swipeDir = SwipeDirection.SWIPE_NONE;
		m_touchStartTime = 0;
		m_touchCurrTime = 0;
		m_touchStartPt = Vector2.zero;
		m_touchCurrPt = Vector2.zero;		
	}
	// Use this for initialization
	void Start () {
		m_hud = EventSystem.current;
	}
	// Update is called once per frame
	void Update () {
		if(GameManager.getCurrentPhase() == MainScreenPhases.MSP_ACTION){
			onTouch();
			onSwipe();
			onRelease();
		}
		onKeyUp();
	}

	private bool getIsOverHUDObject(){
		bool retVal = false;
		if(m_hud != null){
			// When touches exist, the first touch's fingerId is used; otherwise -1 asks about the
			// mouse pointer.
			retVal = m_hud.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1);
		}
		return retVal;
	}

	private void onTouch(){
		if(m_isScreenTouched) return;

		if(Input.GetMouseButton(0) && !getIsOverHUDObject()){
			m_isScreenTouched = true;
			m_touchStartTime = Time.time;
			m_touchStartPt = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The jump is skipped while the resume countdown or continue screen is active, but the
			// press still starts the gesture.
			if(!ResumeCountdown.s_instance.gameObject.activeSelf && !ContinueUI.s_instance.gameObject.activeSelf){
				MainCharacter.jump();
			}
		}
	}

	/// <summary>
	/// Movement on each axis is split into a positive and a negative part read from the fields.
	/// Example: start (0,0) and current (1,-3) give downward 3 against horizontal 1, so the result
	/// is SWIPE_DOWN.
	/// </summary>
	private SwipeDirection getSwipeDirection(Vector2 p_touchStartPt, Vector2 p_touchCurrPt){
		SwipeDirection retVal = SwipeDirection.SWIPE_NONE;
		
		float downwardPixels = 0;
		float upwardPixels = 0;
		float rightPixels = 0;
		float leftPixels = 0;

		if (m_touchStartPt.y > m_touchCurrPt.y){
			downwardPixels = m_touchStartPt.y - m_touchCurrPt.y;
		}
		if (m_touchStartPt.y < m_touchCurrPt.y){
			upwardPixels = m_touchCurrPt.y - m_touchStartPt.y;
		}
		if (m_touchStartPt.x < m_touchCurrPt.x){
			rightPixels = m_touchCurrPt.x - m_touchStartPt.x;
		}
		if (m_touchStartPt.x > m_touchCurrPt.x){
			leftPixels = m_touchStartPt.x - m_touchCurrPt.x;
		}
		
		// A tie between the axes goes to horizontal, and a horizontal tie gives SWIPE_LEFT, so
		// zero movement reports SWIPE_LEFT.
		if(upwardPixels + downwardPixels > leftPixels + rightPixels){
			//vertical
			if ( downwardPixels > upwardPixels){
				retVal = SwipeDirection.SWIPE_DOWN;
			}else{
				retVal = SwipeDirection.SWIPE_UP;
			}
		}else{
			//horizontal
			if(rightPixels > leftPixels){
				retVal = SwipeDirection.SWIPE_RIGHT;
			}else{
				retVal = SwipeDirection.SWIPE_LEFT;
			}
		}
		return retVal;
	}

	private void onSwipe(){
		float touchDuration = 0f;
		float touchDistance = 0f;

		if(m_isScreenTouched && m_swipeDir == SwipeDirection.SWIPE_NONE){
			m_touchCurrTime = Time.time;
			m_touchCurrPt = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touchDuration = m_touchCurrTime - m_touchStartTime;
			touchDistance = Vector2.Distance(m_touchCurrPt, m_touchStartPt);

			if(!ResumeCountdown.s_instance.gameObject.activeSelf && !ContinueUI.s_instance.gameObject.activeSelf){
				// A swipe needs more than gestureSwipeMinDistance within gestureSwipeMaxTime of
				// the press. Duration only grows, so once the time passes without enough movement
				// the press never becomes a swipe.
				if(touchDistance > gestureSwipeMinDistance && touchDuration < gestureSwipeMaxTime){
					m_swipeDir = getSwipeDirection(m_touchCurrPt, m_touchStartPt);
					// Only down and right swipes trigger actions; up and left are still stored,
					// which blocks further classification until release.
					switch(m_swipeDir){
					case SwipeDirection.SWIPE_DOWN:
						MainCharacter.slideDown();
						break;
					case SwipeDirection.SWIPE_RIGHT:
						MainCharacter.rush();
						break;
					default:break;
					}
				}
			}
		}
	}

	private void onRelease(){
		if(Input.GetMouseButtonUp(0)){
			if(m_isScreenTouched){
				m_isScreenTouched = false;
				// Clears the stored direction and points so the next press can be classified as a
				// swipe again.
				resetValues();
			}
		}
	}
	
	/// <summary>
	/// Popups are checked first, then screens for the current phase. The first open one found
	/// receives the back action, so the order of checks sets the priority.
	/// </summary>
	void onKeyUp(){
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(YesNoPopUpUI.s_instance.gameObject.activeSelf) {
				UIManager.getInstance().yesNoConfirmationPopUp("cancel");
			}else if(OkPopUpUI.s_instance.gameObject.activeSelf) {
				UIManager.getInstance().okConfirmationPopUp();
			}else if(GameManager.getCurrentPhase() == MainScreenPhases.MSP_MAIN){
				if(CreditsScreenUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().CreditsScreenUIEvents("back");
				}else if(HelpUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().HelpUIEvents("close");
				}else if(SettingsUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().SettingsUIEvents("back");
				}else if(MissionScreenUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().backButton();
				}else if(ShopScreenUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().ShopScreenUIEvents("back");
				}
				else{
					// On the main phase with no screen open, Escape asks the player to confirm
					// exiting.
					YesNoPopUpUI.s_instance.showYesNoPopUp(popUpText.POPUP_TEXT_EXITGAME);
				}
			}else if(GameManager.getCurrentPhase() == MainScreenPhases.MSP_ACTION){
				if(PauseUI.s_instance.gameObject.activeSelf){
					UIManager.getInstance().pausePopUpUI("resume");
				}else{
					UIManager.getInstance().PauseButton();
				}
			}
		}
	}
}
