using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton popup with yes and no buttons; the question comes from m_promptString, indexed by the
/// popUpText value. UIManager reads which question was asked and records the answer.
/// </summary>
public class YesNoPopUpUI : MonoBehaviour
{
	#region field
	public static YesNoPopUpUI s_instance;

	/// <summary>
	/// The answer to the current question; NULL until one is given.
	/// </summary>
	public popUpEvent yesNoEvent = popUpEvent.NULL;

	/// <summary>
	/// The question last shown.
	/// </summary>
	public popUpText yesNoText;

	[SerializeField]
	Text m_promptText;

	[SerializeField]
	string[] m_promptString;
	#endregion

	#region private function
	/// <summary>
	/// Registers and hides itself when it wakes, not in Start: UIManager.displayAll shows and hides
	/// the popup before its Start would run, so a hide in Start would close the first question.
	/// </summary>
	void Awake()
	{
		s_instance = this;
		gameObject.SetActive(false);
	}
	#endregion

	#region public function
	public void showYesNoPopUp( popUpText p_yesNoText )
	{
		// m_promptString needs an entry for every popUpText value, in enum order.
		m_promptText.text = m_promptString[(int)p_yesNoText];

		yesNoText = p_yesNoText;
		yesNoEvent = popUpEvent.NULL;

		gameObject.SetActive(true);
	}
	#endregion
}
