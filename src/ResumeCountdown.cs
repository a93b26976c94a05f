/*
 * Singleton countdown shown before gameplay resumes. showResumeCountdown starts it at
 * countDownSeconds and activates the object. Each Update shows the sprite for the current second
 * and counts down once a full second has passed; at zero it hides itself and calls
 * GameManager.resumeGame. cancelResumeCountdown stops it without resuming.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeCountdown : MonoBehaviour 
{
    #region Fields
    public static ResumeCountdown s_instance;

    public int countDownSeconds = 3;

    [SerializeField]
    GameObject    m_countdownDisplay;

    [SerializeField]
    Sprite[]     m_countdownSprite;

    [SerializeField]
    float       m_countdownFrom;

    bool        m_startCountdown;

    float       m_currDT;
    int         m_currSec;

    #endregion

    #region Private function
    void Awake()
    {
        s_instance = this;
        m_startCountdown = false;
    }
    void countdown()
    {

        // Second n shows sprite n - 1, so a 3-second count shows indices 2, 1 and 0; the array
        // needs at least countDownSeconds entries.
        m_countdownDisplay.GetComponent<Image>().sprite = m_countdownSprite[m_currSec - 1];

        m_currDT += Time.deltaTime;
        if (m_currDT >= 1f)
        {   //count down
            m_currDT = 0f;
            m_currSec--;
            
            //if done
            if (m_currSec <= 0)
            {   
                m_currSec = 0;
                m_startCountdown = false;
                // Both the flag and the object are turned off before resumeGame, so no further
                // countdown steps run.
                gameObject.SetActive(false);
                GameManager.resumeGame();
            }
            
        }
    }

    void Update()
    {
        if (m_startCountdown)
        {
            countdown();
        }
    }

    #endregion

    #region Public fuction
    public void showResumeCountdown()
    {
        m_startCountdown = true;
        m_currSec = countDownSeconds;
        m_currDT = 0f;
        gameObject.SetActive(true);
   }

    public void cancelResumeCountdown()
    {
        // Does nothing when no countdown is running.
        if (m_startCountdown)
        {
            m_startCountdown = false;
            gameObject.SetActive(false);
            m_currSec = 0;
        }
    }

    #endregion

}
