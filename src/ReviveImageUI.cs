using UnityEngine;

/// <summary>
/// Shows the revive image for a short time, then brings back the action UI and continues the game.
/// </summary>
public class ReviveImageUI : MonoBehaviour
{
    public static ReviveImageUI s_instance = null;

    private float m_currDT;
    private int m_currSec;

    [Tooltip("value is in seconds")]
    public int displayDuration = 1;

    void Awake()
    {
        s_instance = this;
    }

    void Update()
    {   //display then continue action phase
        if (m_currSec > 0)
        {
            m_currDT += Time.deltaTime;
            // Each second counts m_currSec down; once it reaches 0, after displayDuration seconds,
            // the object disables itself, so Update stops there.
            if (m_currDT > 1f)
            {
                m_currDT = 0f;
                m_currSec--;
                if (m_currSec > 0)
                    return;
                gameObject.SetActive(false);

                // ActionPhaseUI.s_instance must already be set when this runs, or it throws.
                if(!ActionPhaseUI.s_instance.gameObject.activeSelf)
                    ActionPhaseUI.s_instance.gameObject.SetActive(true);

                GameManager.continueGame();
            }
        }
    }

    public void show()
    {
        this.gameObject.SetActive(true);
        m_currSec = displayDuration;

        AudioManager.playSFX(Assets.Utils.Audio.AudioConstants.SFX_TIMER_TICK, false, false);
    }
}
