/*
 * Pages through a tutorial of paired text and sprites, showing previous and next buttons only
 * where a move is possible, plus a close button whose visibility depends on whether this is the
 * first-run tutorial. Every enable returns to the first page.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour
{
	public static HelpUI s_instance;
	[SerializeField] private Text m_tutorialText;
	[SerializeField] private Button m_prevButton;
	[SerializeField] private Button m_nextButton;
	[SerializeField] private Button m_closeButton;
    [SerializeField] private Image m_tutorialIllustration;
	[SerializeField] private Sprite[] m_tutorialImages;
	[SerializeField] private string[] m_tutorialString;
	
	private const int FIRST_PAGE = 0;
	private int m_page;
	private int m_lastPage;
	
	private bool m_isFirstRunTutorial;
	private bool m_hasReachedLastPage;
	
	private void Start(){
		s_instance = this;	
		this.gameObject.SetActive(false);
		m_page = FIRST_PAGE;
		// The page count comes from m_tutorialString, so m_tutorialImages needs at least as many
		// sprites.
		m_lastPage = (m_tutorialString.Length-1);
	}
	
	private void OnEnable()
	{
		setPage(FIRST_PAGE);
	}
	
	private void hideButtons()
	{
		m_prevButton.gameObject.SetActive(m_page!=0);
		m_nextButton.gameObject.SetActive(m_page!=m_lastPage);
		// The close button is only ever shown here, never hidden; only closeButtonVisibility
		// hides it.
		if(!m_closeButton.gameObject.activeSelf)
		{
			m_closeButton.gameObject.SetActive(m_page==m_lastPage);
		}
	}
	
	private string setTutorialText(int p_page){
		m_tutorialText.text = m_tutorialString[p_page];
        m_tutorialIllustration.sprite = m_tutorialImages[p_page];
        return m_tutorialText.text;
	}
	
	public void setPage(int p_page){
		// Out-of-range pages are ignored, leaving the current page and the buttons unchanged.
		if(p_page >= m_tutorialString.Length || p_page < 0)
		{
			return;
		}

		m_page = p_page;
		setTutorialText(m_page);
		hideButtons();
	}
	
	public int getPage()
	{
		return m_page;
	}
	
	public void firstRunTutorial(bool p_isFirstRun)
	{
		m_isFirstRunTutorial = p_isFirstRun;
		closeButtonVisibility(m_isFirstRunTutorial);
	}
	
	public bool isfirstRun(){
		return m_isFirstRunTutorial;
	}
	
	public void closeButtonVisibility(bool p_isFirstRun){
		// Once this method has run on the last page, the flag latches and later calls change
		// nothing; on a first run at page 0 of 3 the close button is hidden, and a call on page 2
		// shows it and latches.
		if(m_hasReachedLastPage) return;
		bool isLastPage = getPage() == m_lastPage;
		m_closeButton.gameObject.SetActive(!p_isFirstRun || isLastPage);
		
		if(getPage() == m_lastPage) m_hasReachedLastPage = true;
	}
}
