/*
 * Drives a single bull that chases the character. It waits at its parked start x until a distance
 * milestone or the slow effect arms it. While armed it sits 300 units behind the character and
 * counts whole seconds, then charges right past the screen edge and is parked again. Rush or an
 * active power while it is armed or charging sends it back left instead and counts an outrun
 * mission. Static methods act on s_instance.
 */
using UnityEngine;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.MainEnums;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using Assets.Utils.Audio;

public class RagingBull : MonoBehaviour
{
    [Tooltip("value must be in seconds")]
    public float attackWaitTime;
    public float distanceTier;
    [Tooltip("The speed of the bulls when it is moving to the right side of the screen")]
    public float moveSpeed;
    [Tooltip("The speed of the bulls when it had collided with the main character")]
    public float collidedMoveSpeed;


    /// <summary>
    /// m_isAttackReady marks the countdown phase, m_isCharging the run to the right, and
    /// m_isBeingLeftBehind the retreat to the left.
    /// </summary>
    private bool m_isAttackReady;
    private bool m_isCharging;
    private bool m_isBeingLeftBehind;

    private float m_currDT;
    private int m_currSec;

    public static RagingBull s_instance = null;

    // animation controls
    private float m_animSpeed;

    // sfx controls
    private bool m_isSfxPlaying;

    /// <summary>
    /// Set when the bull hits the player so later charges use collidedMoveSpeed; only reset clears
    /// it.
    /// </summary>
    private bool m_hadCollidedWithMainCharacter;

    public static bool getIsActive()
    {
        bool isActive = false;

        // The bull counts as active while armed or charging; the retreat after being left behind
        // does not count.
        if (s_instance.m_isAttackReady || s_instance.m_isCharging)
        {
            isActive = true;
        }

        return isActive;
    }

    /// <summary>
    /// Returns the bull to idle: clears all phase flags and counters, parks it at its start x,
    /// stops its sounds and restores every child animator to the stored speed.
    /// </summary>
    public static void reset()
    {
        s_instance.m_isAttackReady = false;
        s_instance.m_isCharging = false;
        s_instance.m_isBeingLeftBehind = false;
        s_instance.m_hadCollidedWithMainCharacter = false;

        s_instance.m_currDT = 0;
        s_instance.m_currSec = 0;

        s_instance.reposition();
        s_instance.stopSFX();

        foreach (Transform child in s_instance.transform)
        {
            child.GetComponentInChildren<Animator>().speed = s_instance.m_animSpeed;
        }

    }

    /// <summary>
    /// Places the bull 300 units behind the character and starts its sounds without arming the
    /// countdown.
    /// </summary>
    public static void start()
    {
        if (s_instance != null)
        {
            s_instance.moveToReadyAttackPosition();
        }
    }

    public static void setIsLeftBehind(bool p_value)
    {
        if (s_instance != null)
        {
            s_instance.m_isBeingLeftBehind = p_value;
        }
    }

    public static void setAttackReady(bool p_value)
    {
        s_instance.m_isAttackReady = p_value;
    }

    /// <summary>
    /// Freezes every child animator by zeroing its speed, or restores the speed read in Start.
    /// </summary>
    public static void pause(bool p_value)
    {
        if (p_value)
        {
            foreach (Transform child in s_instance.transform)
	        {
                child.GetComponentInChildren<Animator>().speed = 0f;
		    }
        }
        else
        {
            foreach (Transform child in s_instance.transform)
	        {
		        child.GetComponentInChildren<Animator>().speed = s_instance.m_animSpeed;
		    }
        }
    }

    public static float getCurrentX()
    {
        return s_instance.transform.position.x;
    }

	/// <summary>
	/// Start Function
	/// </summary>
    void Start ()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }

        // Every child overwrites m_animSpeed, so the last child's animator speed is the one
        // restored later.
        foreach (Transform child in s_instance.transform)
        {
            s_instance.m_animSpeed = child.GetComponentInChildren<Animator>().speed;
		}
    }

	/// <summary>
	/// Update Function
	/// </summary>
    void Update ()
    {
        // No bull logic runs while paused, in the initial or over phases, or while the character
        // is bumped or tripped. The order matters: the tracking and status checks set flags that
        // the countdown and movement read in the same frame.
        if (!GameManager.getIsPaused()
            && GameManager.getCurrentPhase() != GameEnums.MainScreenPhases.MSP_INITIAL
            && GameManager.getCurrentPhase() != GameEnums.MainScreenPhases.MSP_OVER
            && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BUMP
            && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_TRIP)
        {
            checkDistanceTracker();
            checkMainCharacterStatus();
            updateReadyAttack();
            updateMovement();
        }
	}

    /// <summary>
	/// Called when collider and another object crosses
	/// </summary>
    void OnTriggerEnter2D(Collider2D p_coll2d)
    {
        if(p_coll2d.tag == "Player")
        {
            MainCharacter.bullRanOver();
            m_hadCollidedWithMainCharacter = true;
        }
    }

    void updateReadyAttack()
    {
        if (m_isAttackReady)
        {
            playSFX();

            m_currDT += Time.deltaTime;
            
            // Whole seconds are counted by zeroing the accumulator, so any time over one second is
            // dropped; with attackWaitTime 3 the charge begins on the third rollover.
            if (m_currDT >= 1)
            {
                m_currDT = 0;
                m_currSec += 1;

                if (m_currSec >= attackWaitTime)
                {
                    m_currSec = 0;
                    m_isAttackReady = false;
                    m_isCharging = true;
                }
            }

            // This runs after the phase switch, so on the frame charging begins the bull is still
            // placed 300 units behind the character and charges from there.
            moveToReadyAttackPosition();
        }
    }

    void updateMovement()
    {
        // A retreating bull does not charge; its speed depends on whether it has already hit the
        // player.
        if (m_isCharging && !m_isBeingLeftBehind)
        {
            if (!m_hadCollidedWithMainCharacter)
            {
                moveAtSpeed(gameObject, moveSpeed);
            }
            else
            {
                moveAtSpeed(gameObject, collidedMoveSpeed);
            }

            // Once fully past the right screen edge the charge ends, its sounds stop and the bull
            // returns to its off-screen left start.
            if (transform.position.x > Screen.currentResolution.width/2 + GetComponentInChildren<SpriteRenderer>().bounds.size.x)
            {
                m_isCharging = false;
                reposition();
                stopSFX();
            }
        }

        if (m_isBeingLeftBehind)
        {
            // A negative speed moves the bull left at moveSpeed until its x drops below -1177. The
            // retreat then ends and the sounds stop, without a reposition.
            moveAtSpeed(gameObject, -moveSpeed);

            if (transform.position.x < -1177f)
            {
                m_isBeingLeftBehind = false;
                stopSFX();
            }
        }
    }

    /// <summary>
    /// If the distance ran by the main character is a multiple of the distanceTier (running starts a attackWaitTime seconds countdown then charges)
    /// </summary>
    void checkDistanceTracker()
    {
        // Arming needs a positive distance, a positive tier and a bull that is neither armed nor
        // charging.
        if (MainCharacter.getCurrentMeterRan() <= 0)
        {
            return;
        }

        if (distanceTier <= 0)
        {
            return;
        }

        if (m_isAttackReady)
        {
            return;
        }

        if (m_isCharging)
        {
            return;
        }

        // Meters are truncated before the float modulo: with distanceTier 500, a distance of
        // 1000.7 gives 1000 % 500 = 0 and arms the bull, while 999.9 gives 499 and does not.
        if ((int)((MainCharacter.getCurrentMeterRan())) % distanceTier == 0)
        {
            m_isAttackReady = true;
        }

    }

    /// <summary>
    /// If the main character used rush or a power while he is being targetted by the bull,
    /// the bull is left behind
    /// </summary>
    void checkMainCharacterStatus()
    {
        // Rush outruns the bull only when it is right of its parked start x, but a power outruns
        // it anywhere. Because of the else-if order, slow is checked only when neither rush nor a
        // power is active.
        if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH)
        {
            if (m_isAttackReady || m_isCharging)
            {
                if (transform.position.x > -(Screen.currentResolution.width/2 + GetComponentInChildren<SpriteRenderer>().bounds.size.x/2))
                {
                    m_isAttackReady = false;
                    m_isCharging = false;

                    m_currDT = 0;
                    m_currSec = 0;

                    m_isBeingLeftBehind = true;

                    MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.OUTRUN, MissionEnums.ObjectiveTargets.RAGING_BULL, 1);
                }
            }
        }
        else if (MainCharacterPower.getCurrentActivePower() != Assets.MainEnums.PowerTypes.POW_NONE)
        {
            if (m_isAttackReady || m_isCharging)
            {
                m_isAttackReady = false;
                m_isCharging = false;

                m_currDT = 0;
                m_currSec = 0;

                m_isBeingLeftBehind = true;

                MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.OUTRUN, MissionEnums.ObjectiveTargets.RAGING_BULL, 1);
            }
        }
        else if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_SLOW)
        {
            // Slow arms an idle bull without waiting for a distance milestone.
            if (!m_isAttackReady && !m_isCharging)
            {
                m_isAttackReady = true;
            }
        }
    }

    /// <summary>
    /// Moves the bull to the ready position behind the main character
    /// </summary>
    void moveToReadyAttackPosition()
    {
        s_instance.playSFX();
        s_instance.transform.position = new Vector2(MainCharacter.getCurrentX() - 300, s_instance.transform.position.y);
    }

    /// <summary>
    /// Moves the object horizontally at the given speed
    /// </summary>
    void moveAtSpeed(GameObject p_gameObj, float p_speed)
    {
        // Adds speed times frame time to x, so a negative speed moves the object left.
        Vector2 pos = new Vector2(p_gameObj.transform.position.x + p_speed * Time.deltaTime, p_gameObj.transform.position.y);
        p_gameObj.transform.position = pos;
    }

    void reposition()
    {
        // Integer division halves the screen width; a 1920 wide screen and a 400 wide bull park it
        // at x = -(960 + 200) = -1160.
        float screenHalf = Screen.currentResolution.width / 2;
        float bullHalf = GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2;

        float bullX = -(screenHalf + bullHalf);
        transform.position = new Vector2(bullX, transform.position.y);
    }

    void playSFX()
    {
        // The flag keeps the five loops from restarting on each armed frame, and stopSFX stops
        // them only when they were started.
        if (!m_isSfxPlaying)
        {
            m_isSfxPlaying = true;

            AudioManager.playSFX(AudioConstants.SFX_BULL_STAMPEDE, false, true);
            AudioManager.playSFX(AudioConstants.SFX_BULL_1, false, true);
            AudioManager.playSFX(AudioConstants.SFX_BULL_2, false, true);
            AudioManager.playSFX(AudioConstants.SFX_STAMPEDE_ADD_2, false, true);
            AudioManager.playSFX(AudioConstants.SFX_STAMPEDE_ADD_3, false, true);
        }
    }

    void stopSFX()
    {
        if (m_isSfxPlaying)
        {
            m_isSfxPlaying = false;

            AudioManager.stopSfx(AudioConstants.SFX_BULL_1);
            AudioManager.stopSfx(AudioConstants.SFX_BULL_2);
            AudioManager.stopSfx(AudioConstants.SFX_BULL_STAMPEDE);
            AudioManager.stopSfx(AudioConstants.SFX_STAMPEDE_ADD_2);
            AudioManager.stopSfx(AudioConstants.SFX_STAMPEDE_ADD_3);
        }
    }
}
