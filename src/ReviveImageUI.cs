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
            // The object disables itself after the first tick, so Update stops there. A duration
            // above 1 leaves m_currSec non-zero, and the countdown picks up again the next time
            // the object is enabled.
            if (m_currDT > 1f)
            {
                m_currDT = 0f;
                m_currSec--;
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
