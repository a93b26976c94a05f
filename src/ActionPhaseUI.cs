using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game display for snack count, score, multiplier and the plus-five icon.
/// </summary>
public class ActionPhaseUI : MonoBehaviour
{
	public static ActionPhaseUI s_instance ;

	#region script variables

	#region constants

	public const string CHILD_SCORE_MODIFIER = "boxScoreModifier";
	public const string SCORE_MODIFIER_CHILD_MULTIPLIER_TEXT = "multiplier";

	#endregion

	#region references

	//references to texts that will have their values updated every frame
	[SerializeField]
	private UnityEngine.UI.Text m_tacoCounter;
	
	[SerializeField]
	private UnityEngine.UI.Text m_playerScore;

    // the reset value for tacos
	[SerializeField]
	private int m_placeholderTaco;

    // the reset value for score
	[SerializeField]
	private int m_placeholderScore;

	[SerializeField]
	private GameObject m_modifierGroup;
	
	[SerializeField]
	private GameObject m_plusFiveIcon;

	[SerializeField]
	private GameObject m_multiplierIcon;

	[SerializeField]
	private float m_plusFiveSpeed;

	[SerializeField]
	private float m_plusFivePeak;

	private UnityEngine.UI.Text m_textMultiplier;

	private float m_time;

	private float m_plusFiveDelay = 0.5f;

	private float m_amountToMove;

	private bool m_animatePlusFive = false;

	private bool m_plusFiveHasAnimated = false;
	
	#endregion

	#endregion

	#region main methods
	// Use this for initialization

	void Start(){
		
		// Registered before being disabled, so the instance is reachable while the display is
		// hidden.
		s_instance = this;
	
		// the entire action in-game ui phase object will be disabled at the start
		this.gameObject.SetActive (false);

		// resetting the counter texts every start of session
		m_tacoCounter.text = "0";
		m_playerScore.text = "" + 0;

		foreach (Transform child in transform)
		{
			if(child.name == CHILD_SCORE_MODIFIER)
			{
				foreach (Transform grandChild in child.transform)
				{
					if(grandChild.name == SCORE_MODIFIER_CHILD_MULTIPLIER_TEXT)
					{
						m_textMultiplier = grandChild.gameObject.GetComponent<UnityEngine.UI.Text>();
					}
				}
			}
		}
	}

	/// <summary>
	/// Each enable allows the plus-five icon to animate once more, from its delay and start position.
	/// </summary>
	void OnEnable(){
		m_plusFiveIcon.SetActive(false);
		m_plusFiveHasAnimated = false;
		m_time = 0;
		m_plusFiveIcon.transform.position = (Vector2)m_multiplierIcon.transform.position;
	}

	// Update is called once per frame
	void Update()
	{

		// After a 0.5 second delay the icon is moved each frame until it passes the peak.
		if(SessionDataManager.getInstance().getIsPlusFivePowerActive() && !m_plusFiveHasAnimated)
		{
			m_time += Time.deltaTime;
			if(m_time > m_plusFiveDelay){
				showPlusFiveActivation();
			}
		}
	}

	#endregion

	public void resetCounterValues()
	{
		m_tacoCounter.text = "0";
		m_playerScore.text = ""+0;
	}

	public void setTacoCounter(int p_tacoCounterAmt)
	{
		m_tacoCounter.text = "" + p_tacoCounterAmt;
	}
	
	public void setPlayerScore(int p_playerScoreAmt)
	{
		m_playerScore.text = p_playerScoreAmt + "";
	}

	public void setMultiplier(int p_value)
	{
		// Ignored while the display is inactive; the value is not stored for later.
		if(s_instance.gameObject.activeSelf)
		{
			if(m_textMultiplier != null)
			m_textMultiplier.text = "x" + p_value;
		}
	}

	public void setMultiplierIsVisible(bool p_value)
	{
		if(s_instance.gameObject.activeSelf)
		{
			if(m_textMultiplier != null)
				m_textMultiplier.gameObject.SetActive(p_value);
		}
	}

	public void showPlusFiveActivation()
	{
		m_plusFiveIcon.SetActive(true);
		m_amountToMove = m_plusFiveSpeed * Time.deltaTime;
		m_plusFiveIcon.transform.Translate(Vector3.up * m_amountToMove);

		// On passing the peak the icon returns to the multiplier icon's position and hides, and
		// the flag blocks repeats until the next enable.
		if(m_plusFiveIcon.transform.position.y > m_plusFivePeak)
		{
			// Resets all values
			m_plusFiveHasAnimated = true;
			m_time = 0;
			Vector2 resetPos = m_multiplierIcon.transform.position;
			m_plusFiveIcon.transform.position = resetPos;
			m_plusFiveIcon.SetActive(false);
		}
	}
}
