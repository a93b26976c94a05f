/*
 * Slides a mission-complete banner down, holds it and slides it back up. showMissionPopUp plays
 * the sound and starts the sequence. Update then moves the transform each frame by m_speed times
 * the frame time through the down, stop and up states until the state returns to none.
 */
using UnityEngine;
using Assets.Gameplay;
using UnityEngine.UI;
using Assets.Utils.Audio;

public class MissionPopUpBehavior : MonoBehaviour 
{
	
	public static MissionPopUpBehavior s_instance;
	[SerializeField] private Text m_modifierLabel;
	[SerializeField] private string m_modifierTxt = null;
	[SerializeField] private float m_maxRise = 0;
	[SerializeField] private float m_maxDip = 0;
	[SerializeField] private float m_stallTime = 0;
	[SerializeField] private float m_speed = 0;
	
	[SerializeField] private GameObject m_missionPopUp;
	
	private Transform m_transform;
	
	public float m_time = 0;
	private float m_amountToMove = 0;
	
	[SerializeField] private bool m_movePopUp = false;
	protected popUpState m_missionPopUpState;
	
	
	private void Start ()
	{
		s_instance = this;
		m_time = m_stallTime;
		m_transform = this.gameObject.transform;

		m_movePopUp = false;
	}
	
	
	private void Update ()
	{
		m_amountToMove = m_speed * Time.deltaTime;
		// The label is rewritten every frame from the serialized m_modifierTxt.
		setModifierLabelText(m_modifierTxt);
		moveMissionPopUp();
	}
	
	private void setModifierLabelText(string p_text)
	{
		m_modifierLabel.text = p_text;
	}
	
	public void showMissionPopUp()
	{
		AudioManager.playSFX(AudioConstants.SFX_MISSION_COMPLETE, false, false);
		m_missionPopUpState = popUpState.POPUP_STATE_MOVE_DOWN;
	}
	
	private void moveMissionPopUp()
	{
		switch(m_missionPopUpState)
		{
		case popUpState.POPUP_STATE_MOVE_DOWN:
			m_transform.Translate(Vector3.down * m_amountToMove);
			// Limits are world y positions: the banner descends until y is at or below m_maxDip
			// and rises until it is at or above m_maxRise.
			if(m_transform.position.y <= m_maxDip)
			{
				m_missionPopUpState = popUpState.POPUP_STATE_MOVE_STOP;
			}
			break;
		case popUpState.POPUP_STATE_MOVE_STOP:
			m_time -= Time.deltaTime;
			if(m_time <= 0)
			{
				m_missionPopUpState = popUpState.POPUP_STATE_MOVE_UP;
				// Refilling the timer here gives the next showing a full m_stallTime hold.
				m_time = m_stallTime;
			}
			break;
		case popUpState.POPUP_STATE_MOVE_UP:
			m_transform.Translate(Vector3.up * m_amountToMove);
			if(m_transform.position.y >= m_maxRise)
			{
				m_missionPopUpState = popUpState.POPUP_STATE_NONE;
			}
			break;
		default:
			m_missionPopUpState = popUpState.POPUP_STATE_NONE;
			break;
		}
	}
}
