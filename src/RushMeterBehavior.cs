/*
 * Shows the rush meter as an Image fill, mapping a 0 to 100 value onto fillAmount 0 to 1, and
 * switches the head icon and the fire animation along with it. Each Update picks the head sprite
 * from the fill and the current character effect. It also freezes the fire Animator while the game
 * is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class RushMeterBehavior : MonoBehaviour {

    public static RushMeterBehavior s_instance;

    [SerializeField]
    Image rushMeterFill;

    [SerializeField]
    GameObject m_luchaHeadIcon;

    [SerializeField]
    Sprite m_luchaHeadInactiveIcon;

    [SerializeField]
    Sprite m_luchaHeadActiveIcon;

    [SerializeField]
    GameObject m_fireAnimation;

    float m_fireAnimSpeed;

    void Start()
    {
        s_instance = this;
        showFireAnim(false);

        // Cached after showFireAnim(false) has deactivated the object; this speed is restored
        // whenever the game is unpaused.
        m_fireAnimSpeed = m_fireAnimation.GetComponent<Animator>().speed;
    }

    void Update()
    {
        headIcon();

        if (m_fireAnimation.activeSelf)
        {   //pause fire animation
            if (GameManager.getIsPaused())
            {
                m_fireAnimation.GetComponent<Animator>().speed = 0f;
            }
            else
                m_fireAnimation.GetComponent<Animator>().speed = m_fireAnimSpeed;
        }
    }

    public void setRushMeter(float p_value)
    {
        //calculation of filled mask. 100 means the whole length, so 0.2 is 20/100.
        rushMeterFill.fillAmount = p_value / 100f;
    }

    /// <summary>
    /// fillAmount is clamped to 0..1, so overfilling stops at full: 95 plus 10 reads back as 100.
    /// </summary>
    public void addRushValue(int p_value)
    {
        //calculation of filled mask. 100 means the whole length, so 0.2 is 20/100.
        rushMeterFill.fillAmount += p_value / 100f;
    }

    public void deductRushValue(int p_value)
    {
        //calculation of filled mask. 100 means the whole length, so 0.2 is 20/100.
        rushMeterFill.fillAmount -= p_value / 100f;
    }

    public float getRushValue()
    {
        // Converts back to the 0 to 100 scale; headIcon compares this with exactly 100, which a
        // full fill gives.
        return rushMeterFill.fillAmount * 100;
    }

    void headIcon()
    {
        // When the meter is not full, the inactive sprite returns only while no effect is running,
        // so an active sprite set by showFireAnim stays on during an effect.
        if (getRushValue() == 100)
        {
            m_luchaHeadIcon.GetComponent<Image>().sprite = m_luchaHeadActiveIcon;
        }
        else if (MainCharacterEffect.getCurrentEffect() == Assets.Gameplay.GameEnums.EffectTypes.EFX_NONE)
        {
            m_luchaHeadIcon.GetComponent<Image>().sprite = m_luchaHeadInactiveIcon;
        }
    }

    public void showFireAnim(bool p_show)
    {
        if (p_show)
        {
            m_luchaHeadIcon.GetComponent<Image>().sprite = m_luchaHeadActiveIcon;
        }
        // Hiding does not restore the inactive sprite; headIcon does that on a later frame when it
        // is allowed.
        m_fireAnimation.SetActive(p_show);
    }
}
