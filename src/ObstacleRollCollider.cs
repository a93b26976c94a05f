/*
 * The child collider of a rolling obstacle; it freezes its own physics and animation during a game
 * pause and decides the outcome when the runner touches it. A rush effect or a burrito, dash or
 * board power destroys it with mission credit, the rush recover effect lets the runner pass, and
 * otherwise it marks the parent ObstacleRoll as hit and trips the runner. It expects a
 * BoxCollider2D, Rigidbody2D and Animator on the same object and an ObstacleRoll on its parent.
 */
using UnityEngine;
using Assets.MainEnums;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils.Audio;

public class ObstacleRollCollider : MonoBehaviour {
  private const int SFX_DESTROY = AudioConstants.SFX_OBS_DESTROY;

  private bool m_isPaused;
  private float m_gravityScale;
  private float m_animSpeed;
  /// <summary>
  /// The velocity saved by a pause, given back on resume.
  /// </summary>
  private Vector2 m_oldVelocity = Vector2.zero;

  void Awake() {
    if (this.GetComponent<BoxCollider2D>() == null) {
      // Only logs; execution continues without the collider.
      Debug.LogError("You must have a box collider 2d component with it's isTrigger checked!");
    }
  }

  void Start() {
    m_isPaused = false;
    // Unpaused values are cached once so a resume restores them rather than the zeros set during a
    // pause.
    m_gravityScale = this.GetComponent<Rigidbody2D>().gravityScale;
    m_animSpeed = this.GetComponent<Animator>().speed;
  }

  void Update() {
    if (GameManager.getIsPaused()) {
      if (!m_isPaused) { // means we are currently in paused state
        // The save happens only on the first paused frame; saving again would overwrite the
        // velocity with the zero set below.
        m_isPaused = true;
        m_oldVelocity = this.GetComponent<Rigidbody2D>().velocity;
        this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Gravity and animation also stop, so the body neither falls nor keeps rolling while
        // paused.
        this.GetComponent<Rigidbody2D>().gravityScale = 0;
        this.GetComponent<Animator>().speed = 0;
      }
    }

    else {
      if (m_isPaused) { // means we are currently in paused state
        // Restores state on the first unpaused frame, then clears the flag so this runs once per
        // pause.
        this.GetComponent<Rigidbody2D>().velocity = m_oldVelocity;
        this.GetComponent<Rigidbody2D>().gravityScale = m_gravityScale;
        this.GetComponent<Animator>().speed = m_animSpeed;
        m_isPaused = false;
      }    
    }
  }

  void OnTriggerEnter2D(Collider2D p_coll2d) {
    // Any of the runner's three collider names triggers the outcome.
    if (p_coll2d.name == "MainCharacter" || p_coll2d.name == "FrontCollider" || p_coll2d.name == "BottomCollider") {
      if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH) {
        destroy();
      }
      else if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH_RECOVER) {
      }
      else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BURRITO ||
        MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH ||
        MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH) {
        destroy();
      }
      else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
        destroy();
        MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
        MainCharacter.run(0f);
      }
      else {
        // Needs an ObstacleRoll on the parent; the flag blocks its jump-over credit.
        transform.parent.GetComponent<ObstacleRoll>().hasCollidedWithMainCharacter = true;
        MainCharacter.trip();
      }
    }
  }
  
  public void destroy() {
    MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.OBSTACLE, 1);
    MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.NONE, 1);
    switch(MainCharacterPower.getCurrentActivePower()) {
      case PowerTypes.POW_BURRITO:
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_BURRITO, 1);
        break;
      case PowerTypes.POW_BOARD:
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_HOMBREBOARD, 1);
        break;
    }
    AudioManager.playSFX(SFX_DESTROY);

    // Disabling the first collider found in this object or its children stops further triggers
    // while the destroy animation plays.
    GetComponentInChildren<Collider2D>().enabled = false;
    this.GetComponentInChildren<Animator>().Play("DESTROY");
  }
}
