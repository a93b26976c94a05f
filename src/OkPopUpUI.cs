/*
 * Singleton pop-up that shows one of several inspector-set prompt strings, chosen by an OkTextType
 * value, and remembers which one is showing. Start caches the text's default content and hides the
 * pop-up. show fills in the text and activates the pop-up, and OnDisable puts the default text
 * back and resets the type to OK_POPUP_TEXT_NONE.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkPopUpUI : MonoBehaviour 
{
    #region field
    public static OkPopUpUI s_instance;

    bool m_isCancellableByBack = true;

    string m_defaultMsg = string.Empty;

    [SerializeField]
    UnityEngine.UI.Text m_promptText;

    [SerializeField]
    string[] m_promptString;

    OkTextType m_okTxtType = OkTextType.OK_POPUP_TEXT_NONE;
    #endregion

    #region properties
    public bool isCancellableByBack
    {
        get { return m_isCancellableByBack; }
        set { m_isCancellableByBack = value; }
    }
    #endregion

    #region private function
    /// <summary>
    /// Runs on every deactivation, including the one in Start, so getOkTextType reports a prompt
    /// only while the pop-up is visible.
    /// </summary>
    void OnDisable()
    {
        if( m_promptText != null )
            m_promptText.text = m_defaultMsg;

        m_okTxtType = OkTextType.OK_POPUP_TEXT_NONE;
    }
    void Start()
    {
        s_instance = this;

        if (m_promptText != null)
        {
            m_promptText.verticalOverflow = VerticalWrapMode.Overflow;
            m_defaultMsg = m_promptText.text;
        }
        gameObject.SetActive(false);
    }
    
    #endregion

    #region public function
    public void show( OkTextType p_okTxtType )
    {
        // The enum's integer value indexes the array, so m_promptString must list its prompts in
        // enum order.
        m_promptText.text        = m_promptString[(int)p_okTxtType];

        m_okTxtType = p_okTxtType;

        gameObject.SetActive(true);
    }
    public OkTextType getOkTextType()
    {
        return m_okTxtType;
    }
    #endregion
}
