/*
 * Drives the HUD for timed power-ups and for the score multiplier. showPowerUp picks which
 * power-up icon is visible and sets how fast the consumed mask fills. On each unpaused Update,
 * timePowerUp steps the mask up and clears the display once it is full, then showScoreModifier
 * recomputes and draws the multiplier. While the plus-five power is on, pulsateText recolors the
 * multiplier every frame, even while the game is paused.
 */
using UnityEngine;
using Assets.MainEnums;
using UnityEngine.UI;

public class PowerUpBehavior : MonoBehaviour 
{
    #region field

    public enum modifierType
    {
        maxScoreBonus,
        SelectedHero,
        NumOfTimesTimerRun,
        NumOfTimesStunned,
        NumOfTimesSKSpotted,
        MultiplierBonus,
        StruggleBonus,
        CriticalSaveBonus
    }

    /// <summary>
    /// Seconds between mask steps in timePowerUp.
    /// </summary>
    public const float UPDATE_INTERVAL = .1f;

    public static PowerUpBehavior s_instance;

    [SerializeField]
    Image m_powerUpConsumedMask;

    [SerializeField]
    GameObject m_burritoIcon;

    [SerializeField]
    GameObject m_hombreBoardIcon;

    [SerializeField]
    GameObject m_doubleScoreIcon;

    [SerializeField]
    GameObject m_plusFiveIcon;

    [SerializeField]
    GameObject m_multiplierIcon;

    [SerializeField]
    GameObject m_modifierBox;

    [SerializeField]
    float m_fillRate;

    /// <summary>
    /// Turned on by showPowerUp for a real power-up or by startPowerUpTimer; turned off for
    /// POW_NONE and when the mask fills.
    /// </summary>
    bool m_timerActive;
    /// <summary>
    /// Time gathered since the last mask step.
    /// </summary>
    float m_currDT;

    int m_multiplierVal;

    protected PowerTypes m_missionPopUpState;
    public PowerTypes m_activePowerUp;
	
    protected modifierType m_modifierActive;
    #endregion

    #region unity functions
    void Awake()
    {
        s_instance = this;
        // Starts with the power-up icons hidden and the timer off.
        showPowerUp(PowerTypes.POW_NONE , 0f);
    }    

    void Update()
    {
        if(!GameManager.getIsPaused())
        {
            timePowerUp();
            showScoreModifier();
        }

        if (SessionDataManager.getInstance().getIsPlusFivePowerActive())
        {
            // Runs after showScoreModifier, so its color replaces the yellow or green chosen
            // there.
            pulsateText();
        }
    }
    #endregion

    #region public function
    public void showPowerUp(PowerTypes p_powUpType, float p_durationSeconds)
    {
        // Over 10 s, each 0.1 s step adds 0.01, so about 100
        // steps fill the mask. POW_NONE passes 0, which makes this infinity; it is never used
        // because the timer is off.
        m_fillRate = UPDATE_INTERVAL / p_durationSeconds;
        // A new power-up starts from an empty mask, which discards the progress of one already
        // running.
        m_powerUpConsumedMask.fillAmount = 0;

        switch (p_powUpType)
        {
            case PowerTypes.POW_NONE:
                {   //Display none
                    m_burritoIcon.SetActive(false);
                    m_hombreBoardIcon.SetActive(false);
                    m_doubleScoreIcon.SetActive(false);
                    
                    m_timerActive = false;
                }
                break;

            case PowerTypes.POW_BURRITO:
                {   //Display burrito
                    m_burritoIcon.SetActive(true);
                    m_hombreBoardIcon.SetActive(false);
                    m_doubleScoreIcon.SetActive(false);

                    m_timerActive = true;
                 }
                break;

            case PowerTypes.POW_BOARD:
                {   //Display board
                    m_burritoIcon.SetActive(false);
                    m_hombreBoardIcon.SetActive(true);
                    m_doubleScoreIcon.SetActive(false);

                    m_timerActive = true;
                }
                break;

            case PowerTypes.POW_DOUBLESCORE:
                {
                    m_burritoIcon.SetActive(false);
                    m_hombreBoardIcon.SetActive(false);
                    m_doubleScoreIcon.SetActive(true);

                    m_timerActive = true;
                }
                break;
        }

    }

    void timePowerUp()
    {   
        if (m_timerActive)
        {
            m_currDT += Time.deltaTime;

            // This is checked before a step is added, so the display clears on the frame after the
            // step that fills the mask. The equality holds because the Image clamps fillAmount to
            // 1.
            if (m_powerUpConsumedMask.fillAmount == 1f)
            {   //if fully depleted
                m_currDT = 0f;
                showPowerUp(PowerTypes.POW_NONE, 0f);

                m_powerUpConsumedMask.fillAmount = 0f;
                m_timerActive = false;
            }
            else if (m_currDT >= UPDATE_INTERVAL)
            {
                // m_currDT is reset to 0 rather than reduced by the interval, so leftover frame
                // time is dropped. At 30 fps, four frames (0.133 s) pass per step, and a 10 s
                // power-up takes about 13.3 s to fill.
                m_powerUpConsumedMask.fillAmount += m_fillRate;
                m_currDT = 0f;
            }
        }

    }

    public void startPowerUpTimer()
    {
        // Resumes filling at the current m_fillRate without changing the icons or the mask.
        m_timerActive = true;
    }

    public modifierType modifierActive
    {
        get { return m_modifierActive; }
        set { m_modifierActive = value; }
    }

    void showScoreModifier()
    {
        // Rebuilt every unpaused frame from the saved multiplier. With a base of 3, plus-five
        // gives 8 and double score then makes it 16, shown as x16; the +5 is added before
        // doubling.
        m_multiplierVal = SaveManager.getSaveDataManager().getScoreMultiplier();
        
        if (SessionDataManager.getInstance().getIsPlusFivePowerActive())
        {
            m_multiplierVal += 5;
        }

        // Green marks a doubled multiplier and yellow a normal one.
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_DOUBLESCORE)
        {
            m_multiplierVal *= 2;
            m_multiplierIcon.GetComponent<Text>().color = Color.green;
        }
        else
        {
            m_multiplierIcon.GetComponent<Text>().color = Color.yellow;
        }
        m_multiplierIcon.GetComponent<Text>().text = "x" + m_multiplierVal.ToString();
        m_multiplierIcon.SetActive(true);
    }

    public int getMultiplierIconValue()
    {
        // Returns the value from the latest showScoreModifier run, including the plus-five and
        // doubling bonuses.
        return m_multiplierVal;
    }
	
    public void setMultiplierIconValue(int p_val)
    {
        // Changes only the text; the next unpaused Update overwrites it with the computed value.
        m_multiplierIcon.GetComponent<Text>().text = "x" + p_val.ToString();
    }

    void pulsateText()
    {
        // PingPong over Time.time sweeps the blend from yellow to an orange shade over one second
        // and back over the next.
        m_multiplierIcon.GetComponent<Text>().color = Color.Lerp(Color.yellow, new Color(1f, 0.5f, 0.016f, 1f), Mathf.PingPong(Time.time, 1f));
    }
    #endregion
}
