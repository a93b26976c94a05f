/*
 * Schedules a flying obstacle that crosses the screen from the right at the runner's height after
 * a timed warning sign. Each Update, once the runner has covered distanceTierInterval meters since
 * the last check, a chance roll against the current tier percentage may start the warning.
 * updateWarning then counts whole seconds, speeds up the sign's blink and beeps faster, and after
 * warningTime seconds enableMovement clones the child obstacle template. FixedUpdate moves that
 * clone through ObstacleFly.move until the clone is gone, which frees the manager for the next
 * warning. The flags m_isWarning and m_isMoving keep these phases apart.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils.Audio;

public class FlyingObstacleManager : MonoBehaviour {
  /// <summary>
  /// Child names searched by getGameObjectReferences; if a child is renamed in the scene, the
  /// matching reference stays null.
  /// </summary>
  public const string SPRITE_WARNING_NAME = "Warning_Sign";
  public const string SPRITE_OBSTACLE_FLY_NAME = "Obstacle_Flying_1";

  public const float ANIMATION_WARNING_DEFAULT_SPEED = 1f;
  public const string ANIMATION_WARNING_BLINK_PLAY_NAME = "warning_blink_play";
  public const string ANIMATION_WARNING_BLINK_STOP_NAME = "warning_blink_stop";

  /// <summary>
  /// Total amount added to the warning animator's speed over the whole warning, spread evenly over
  /// warningTime seconds in Start.
  /// </summary>
  public const float ANIMATION_WARNING_FINAL_FPS = 2f;

  private const int SFX_WARNING = AudioConstants.SFX_WARNING;
  private const int SFX_FLYING_OBSTACLE = AudioConstants.SFX_HAWK;

  /// <summary>
  /// Meters the runner must cover, counted from m_lastDistance, before checkWarning makes the next
  /// chance roll.
  /// </summary>
  [Tooltip("This is the constant distance travelled interval when will this be activated")]
  public int distanceTierInterval;
  public int speedOfObstacle;
  [Tooltip("value should be in seconds")]
  public int warningTime;
  [Tooltip("this is the delay value when warning sign is following main character's y position(value is in milliseconds)")]
  public float homingDelayTime;
  /// <summary>
  /// Meter thresholds read in order by checkDistancePercentageIndex; passing entry i selects
  /// percentPerDistance entry i+1, so entry 0 of percentPerDistance is not read there.
  /// </summary>
  [Tooltip("This is/are the distance tier/s for incrementing the display percentage")]
  public List<int> percentDistanceTiers;
  [Tooltip("This is the display percentage per distance tier(must be between 0%-100% only)")]
  public List<int> percentPerDistance;
  
  private GameObject m_sprWarning;
  private GameObject m_sprFlyingObstacle;
  /// <summary>
  /// The clone that actually flies; null, or destroyed by ObstacleFly, when no obstacle is in
  /// flight.
  /// </summary>
  private GameObject m_sprFlyObsInstance;

  private int m_currPercentIdx;

  private bool m_isWarning;
  private bool m_isMoving;

  private float m_currDT;
  private float m_sfxWarningDT;
  private int m_currSec;

  /// <summary>
  /// Chance from 0 to 100 that a warning starts when an interval is reached; starting at 100 means
  /// every interval warns until a tier changes it.
  /// </summary>
  private int m_currPercentage = 100;

  private float m_warningTimeIncrementPerSec;
  private float m_lastDistance;

  /// <summary>
  /// Shared by all instances; reset() only sets the flag, and the first instance to run Update
  /// afterwards consumes it and clears its own state.
  /// </summary>
  private static bool s_mustReset = false;
  public static void reset() { s_mustReset = true; }

  void Start() {
    // Float division because the constant is a float; with warningTime 4 the increment is 2 / 4 =
    // 0.5 per second.
    m_warningTimeIncrementPerSec = ANIMATION_WARNING_FINAL_FPS / warningTime; // precalculate the final speed

    getGameObjectReferences();
    repositionWarningSign();
    repositionFlyingObstacle();
    enableDisplay(false);
  }

  void Update() {
    if (s_mustReset) {
      s_mustReset = false;

      // Tears down any flying clone and returns the sign and template to their start positions,
      // hidden.
      if (m_sprFlyObsInstance != null) Destroy(m_sprFlyObsInstance);
      repositionWarningSign();
      repositionFlyingObstacle();
      enableDisplay(false);

      m_currPercentIdx = 0;

      m_isWarning = false;
      m_isMoving = false;

      // Zero makes willBeShownByPercentage return false, so no warning starts until a distance
      // tier sets a new percentage.
      m_currPercentage = 0;

      m_currDT = 0f;
      m_currSec = 0;
      m_lastDistance = 0;
    }

    // While the revive effect is active this runs every frame, cancelling any warning or flight
    // and holding m_lastDistance at the current meters so the next interval counts from the revive
    // point; tier progress is kept.
    if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
      if (m_sprFlyObsInstance != null) Destroy(m_sprFlyObsInstance);

      repositionWarningSign();
      repositionFlyingObstacle();
      enableDisplay(false);

      m_isWarning = false;
      m_isMoving = false;

      m_lastDistance = MainCharacter.getCurrentMeterRan();
    }

    else if (!GameManager.getIsPaused()) {
      // Tier and new-warning checks are skipped while the runner is run over, bumped or tripping,
      // but a warning already under way keeps counting in updateWarning.
      if (MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BULL_RAN_OVER
        && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BUMP
        && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_TRIP) {
        checkDistancePercentageIndex();
        checkWarning();  
      }

      updateWarning();
    }
  }

  void FixedUpdate() {
    if (!GameManager.getIsPaused()) {
      // Movement runs on the fixed step, so the clone moves moveSpeed times fixedDeltaTime per
      // step regardless of frame rate.
      updateMovement(Time.fixedDeltaTime);
    }
  }

  void updateWarning() {
    if (m_isWarning && !m_isMoving) {
      //start the warning signal
      m_currDT += Time.deltaTime;
      m_sfxWarningDT += Time.deltaTime;

      // The beep interval shrinks as seconds pass: 1 / m_currSec gives one beep per second in
      // second 1, every 0.5 s in second 2, every 0.33 s in second 3.
      if (m_currSec > 0) {
        float sfxValueToCompareTo = 1f / m_currSec;
        if (m_sfxWarningDT >= sfxValueToCompareTo) {
          m_sfxWarningDT = 0;
          AudioManager.playSFX(SFX_WARNING);
        }
      }

      else if (m_currSec <= 0) {
        if (m_sfxWarningDT > 1f) {
          AudioManager.playSFX(SFX_WARNING);
          m_sfxWarningDT = 0;
        }
      }

      // Example with warningTime 4: animator speed becomes 1.5, 2, 2.5 and 3 at the ends of
      // seconds 1 to 4; the stop blink plays from second 3, and at second 4 the counter resets and
      // the obstacle launches.
      if (m_currDT >= 1f) {
        m_currDT = 0;
        m_currSec ++;
        m_sprWarning.GetComponentInChildren<Animator>().speed += m_warningTimeIncrementPerSec;

        // switch to the final blink animation
        if (m_currSec >= (warningTime - 1)) {
          m_sprWarning.GetComponentInChildren<Animator>().Play(ANIMATION_WARNING_BLINK_STOP_NAME);
        }

        // finalize the duration
        if (m_currSec >= warningTime) {
          m_currSec = 0;
          m_isWarning = false;
          enableMovement();
        }
      }

      followMainCharacterPositionY(); //update the warning signal position with main character's last position y
    }
  }

  void enableMovement() {
    m_isMoving = true;
    m_isWarning = false;
    // Stops the warning beep before the flight sound so the two do not overlap.
    AudioManager.stopSfx(SFX_WARNING);
    AudioManager.playSFX(SFX_FLYING_OBSTACLE);

    // The clone starts at the template's x, past the right edge, and at the sign's current y,
    // which has been tracking the runner.
    Vector2 instantiatePos = new Vector2(m_sprFlyingObstacle.transform.position.x, m_sprWarning.transform.position.y);
    m_sprFlyObsInstance = Instantiate(m_sprFlyingObstacle, instantiatePos, Quaternion.identity) as GameObject;

    // The next interval is counted from the launch point, not from when the warning began.
    m_lastDistance = MainCharacter.getCurrentMeterRan();
  }

  void checkWarning() {
    // Only one warning or flight at a time; intervals are not measured until both phases end.
    if (m_isWarning || m_isMoving) return;

    if ((MainCharacter.getCurrentMeterRan() - m_lastDistance) >= distanceTierInterval) {
      // m_lastDistance advances whether or not the roll succeeds, so a failed roll waits a full
      // interval for the next chance.
      m_lastDistance = MainCharacter.getCurrentMeterRan();
      if (willBeShownByPercentage(m_currPercentage)) {
        enableWarning();  
      }
    }
  }

  void enableWarning() {
    enableDisplay(true);
    m_isWarning = true;

    // The sign jumps straight to the runner's y at start; later frames follow it gradually.
    m_sprWarning.transform.position = new Vector2(m_sprWarning.transform.position.x, MainCharacter.getCurrentY());
    AudioManager.playSFX(SFX_WARNING);
  }

  void followMainCharacterPositionY() {
    Vector2 srcPos = new Vector2(m_sprWarning.transform.position.x, m_sprWarning.transform.position.y);
    Vector2 destPos = new Vector2(m_sprWarning.transform.position.x, MainCharacter.getCurrentY());

    // MoveTowards does not overshoot, so the sign lands exactly on the runner's y once within
    // homingDelayTime of it.
    m_sprWarning.transform.position = Vector2.MoveTowards(srcPos, destPos, homingDelayTime);
  }

  void updateMovement(float p_deltaTime) {
    if (m_isMoving) {
      // The clone must carry an ObstacleFly component, which also destroys it once it passes the
      // left screen limit.
      if (m_sprFlyObsInstance != null) {
        // move flying obstacle
        m_sprFlyObsInstance.GetComponent<ObstacleFly>().move(p_deltaTime);

        // update the warning pos with the flying obs inst pos y
        m_sprWarning.transform.position = new Vector2(m_sprWarning.transform.position.x, m_sprFlyObsInstance.transform.position.y);

        // During flight the sign rides at the clone's height; once the clone passes the sign's x,
        // the sign is hidden and its position and blink restored for the next warning.
        if (m_sprFlyObsInstance.transform.position.x < m_sprWarning.transform.position.x) {
          enableGameObjectSpriteRenderer(m_sprWarning, false);
          repositionWarningSign();
        }
      }
      else {
        // A destroyed Unity object compares equal to null, so this runs on the fixed step after
        // ObstacleFly removes the clone, ending the flight phase.
        m_isMoving = false;
        enableDisplay(false);
      }
    }
  }

#region Helpers

  private void getGameObjectReferences() {
    // Only direct children are scanned, and a later child with a matching name replaces an earlier
    // one.
    foreach (Transform child in this.transform) {
      if (child.name == SPRITE_WARNING_NAME) {
        m_sprWarning = child.gameObject;
      }
      if (child.name == SPRITE_OBSTACLE_FLY_NAME) {
        m_sprFlyingObstacle = child.gameObject;
      }
    }
  }

  private void checkDistancePercentageIndex() {
    // With an empty list Count - 1 is -1, so this returns at once. Example: tiers 500, 1000, 2000
    // and percentages 10, 20, 40: at 500 m the index becomes 1 and the chance 20, at 1000 m index
    // 2 and chance 40, and from then on this returns immediately.
    if (m_currPercentIdx >= (percentDistanceTiers.Count - 1)) return; // means we are done with the tiers

    int currMeterRan = (int)(MainCharacter.getCurrentMeterRan());
    int distanceTier = percentDistanceTiers[m_currPercentIdx];

    if (currMeterRan >= distanceTier) {
      m_currPercentIdx ++; // increment the percent index
      if (m_currPercentIdx >= percentDistanceTiers.Count) { // if index went beyond
        m_currPercentIdx = percentDistanceTiers.Count - 1; // bring back to last element
      }

      // If percentPerDistance is shorter than the tier list, the chance is left unchanged.
      if (m_currPercentIdx < percentPerDistance.Count) {
        m_currPercentage = percentPerDistance[m_currPercentIdx];
      }
    }
  }

  private void enableDisplay(bool p_value) {
    if (m_sprWarning != null) {
      // Toggles the sign and the template renderers together; the flying clone is not affected.
      m_sprWarning.GetComponentInChildren<SpriteRenderer>().enabled = p_value;
    }

    if (m_sprFlyingObstacle != null) {
      m_sprFlyingObstacle.GetComponentInChildren<SpriteRenderer>().enabled = p_value;
    }
  }

  private void enableGameObjectSpriteRenderer(GameObject p_gameObj, bool p_value) {
    SpriteRenderer childSpriteRenderer = p_gameObj.GetComponentInChildren<SpriteRenderer>();
    if (childSpriteRenderer != null) {
      childSpriteRenderer.enabled = p_value;
    }

    p_gameObj.GetComponentInChildren<SpriteRenderer>().enabled = p_value;
  }

  private void repositionWarningSign() {
    if (m_sprWarning != null) {
      // Integer half of the screen resolution width minus the sprite width: a 1920-wide screen and
      // a 100-wide sprite give x = 860. Animator state is restored because updateWarning changes
      // speed and clip.
      m_sprWarning.transform.position = new Vector2((Screen.currentResolution.width / 2) - m_sprWarning.GetComponentInChildren<SpriteRenderer>().bounds.size.x,
                                                      m_sprWarning.transform.position.y);
      m_sprWarning.GetComponentInChildren<Animator>().enabled = true;
      m_sprWarning.GetComponentInChildren<Animator>().speed = ANIMATION_WARNING_DEFAULT_SPEED;
      m_sprWarning.GetComponentInChildren<Animator>().Play(ANIMATION_WARNING_BLINK_PLAY_NAME);
    }
  }

  private void repositionFlyingObstacle() {
    if (m_sprFlyingObstacle != null) {
      // The template sits one sprite width beyond half the screen width, so clones start right of
      // the sign's x.
      m_sprFlyingObstacle.transform.position = new Vector2((Screen.currentResolution.width / 2) + m_sprFlyingObstacle.GetComponentInChildren<SpriteRenderer>().bounds.size.x,
                                                              m_sprFlyingObstacle.transform.position.y);
    }
  }

  private bool willBeShownByPercentage(int p_percentageValue) {
    if (p_percentageValue <= 0) return false;
    if (p_percentageValue >= 100) return true;

    // The int overload excludes 100, giving 0 to 99; a percentage of 30 succeeds for 30 of those
    // 100 values.
    int randNum = UnityEngine.Random.Range(0, 100);
    return randNum < p_percentageValue;
  }

#endregion
}
