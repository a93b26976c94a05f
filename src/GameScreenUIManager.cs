/*
 * Drives the in-run HUD. Awake finds four Text objects by the names in GameScreenUIConstants and
 * clears them. LateUpdate then rewrites them every frame from the character's distance and the
 * session's taco, taco-rush and score counters. Because LateUpdate runs after every Update, the
 * texts show the values reached by the end of the frame.
 */
using UnityEngine;
using Assets.Utils.GameScreenUIConstants;
using UnityEngine.UI;

public class GameScreenUIManager : MonoBehaviour {

	private static GameScreenUIManager s_instance = null;
	private Text m_txtDistRan;
	private Text m_txtTacoRush;
	private Text m_txtTacosAcquired;
	private Text m_txtScore;

	// Use this for initialization
	void Awake () {
		if (this == null)
			return;
		s_instance = this;

		m_txtDistRan = GameObject.Find(GameScreenUIConstants.NAME_UI_TEXT_DISTANCE_RAN).GetComponent<Text>();
		m_txtDistRan.text = string.Empty;
		m_txtTacoRush = GameObject.Find(GameScreenUIConstants.NAME_UI_TEXT_TACORUSH).GetComponent<Text>();
		m_txtTacoRush.text = string.Empty;
		m_txtTacosAcquired = GameObject.Find(GameScreenUIConstants.NAME_UI_TEXT_TACOS_ACQUIRED).GetComponent<Text>();
		m_txtTacosAcquired.text = string.Empty;
		m_txtScore = GameObject.Find(GameScreenUIConstants.NAME_UI_TEXT_SCORE).GetComponent<Text>();
		m_txtScore.text = string.Empty;
	}

	// Update is called once per frame
	void LateUpdate () {

		// The distance is cast to int and so truncated: 12.9 meters shows as "12 m".
		s_instance.m_txtDistRan.text =  (int)MainCharacter.getCurrentMeterRan() + " m";
		s_instance.m_txtTacosAcquired.text = SessionDataManager.getInstance().getTacosCollectedCount().ToString();
		s_instance.m_txtTacoRush.text = "tacos:" + SessionDataManager.getInstance().getTacoRushCurrentCount();
		s_instance.m_txtScore.text = "score:" + SessionDataManager.getInstance().getScore();
	
	}
}
