/*
 * A flying obstacle clone moved left each fixed step by FlyingObstacleManager through move, which
 * destroys it past the left screen edge. Touching the runner's front collider destroys it when a
 * rush effect or a burrito, dash or board power is active, and otherwise trips the runner.
 * destroy() records mission credit and plays the destroy animation, while leaving the screen
 * without being destroyed or hitting the runner counts as a dodge.
 */
using UnityEngine;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using Assets.MainEnums;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils.Audio;

public class ObstacleFly : Movable {
  private const int SFX_DESTROY = AudioConstants.SFX_OBS_DESTROY;

  /// <summary>
  /// Distance per second; move multiplies it by the step length.
  /// </summary>
  public float moveSpeed;
  private float m_screenLeftLimitX;
  private bool m_isDestroyed;

  void Start() {
    if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
      // Destroy is deferred to the end of the frame, so the limit below is still computed.
      Destroy(this.gameObject);
    }
    
    float screenWidthHalf = Screen.currentResolution.width * 0.5f;
    float spriteWidth = this.GetComponentInChildren<SpriteRenderer>().bounds.size.x;
    // Negative x where the sprite has fully left the left edge: a 1920-wide screen and 100-wide
    // sprite give -(960 + 50) = -1010.
    m_screenLeftLimitX = -(screenWidthHalf + (spriteWidth * 0.5f));
  }

  void OnTriggerEnter2D(Collider2D p_coll2d) {
    if (p_coll2d.name == "FrontCollider") {
      if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH) {
        destroy();  
      }
      else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BURRITO ||
        MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH ||
        MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH) {
        destroy();                     
      }
      else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
        // The board is spent on the hit: the power is cleared and the runner set back to running.
        destroy();
        MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
        MainCharacter.run(0f);
      }
      else
        MainCharacter.trip();
    }
  }

  public void moveAtSpeed(GameObject p_gameObj, float p_amount) {
    moveLeft(p_gameObj, p_amount);
  }
	
	public void move (float p_deltaTime) {
    moveLeft(this.gameObject, moveSpeed * p_deltaTime);

    // destroy if it went behind the screen
    if (this.transform.position.x <= m_screenLeftLimitX) {
      // Destroy is deferred, so the dodge check below still runs this step.
      Destroy(this.gameObject);

      // A dodge counts only if the obstacle was not destroyed and the runner was not tripped,
      // bumped or run over when the obstacle leaves the screen.
      if (!m_isDestroyed && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_TRIP &&
        MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BUMP &&
        MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BULL_RAN_OVER) {
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DODGE,
                                                            MissionEnums.ObjectiveTargets.HAWK, 1);  
      }
    }
	}

  public void destroy() {
    // Set first so a later exit off screen is not counted as a dodge.
    m_isDestroyed = true;
    MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.OBSTACLE, 1);
    MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.NONE, 1);
    // Dash powers earn only the two general counts; burrito and board add a power-specific one.
    switch(MainCharacterPower.getCurrentActivePower()) {
      case PowerTypes.POW_BURRITO:
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_BURRITO, 1);
        break;
      case PowerTypes.POW_BOARD:
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_HOMBREBOARD, 1);
        break;
    }
    AudioManager.playSFX(SFX_DESTROY);

    // The object is not removed here; the manager keeps moving it until move destroys it off
    // screen.
    this.GetComponentInChildren<Animator>().Play("DESTROY");
  }

}
