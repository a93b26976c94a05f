/*
 * A ground hazard that moves left at exactly the runner's speed, so it stays fixed relative to the
 * ground, and is destroyed past the left screen edge. Each fixed step it checks whether the runner
 * jumped while within one sprite width and then passed it, crediting jump-over missions once, with
 * extra credit for gum. Contact with the runner's body slows the runner, starts a panic run and
 * readies the bull's attack, unless a rush effect or a power destroys it first; contact through
 * the front collider only destroys it or does nothing. The revive effect also destroys it, with
 * mission credit.
 */
using UnityEngine;
using Assets.MainEnums;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils.Audio;

public class ObstacleSlow : Movable {
  private const int SFX_DESTROY = AudioConstants.SFX_OBS_DESTROY;

  /// <summary>
  /// Selects extra mission credit; only the gum type has one here.
  /// </summary>
  public GameEnums.SlowObstacleTypes slowObstacleType;
  private float m_leftLimitX;
  private float m_spriteWidth;
  private bool m_hasCollidedWithMainCharacter;
  private bool m_hasMainCharacterJumpedInRange;
  private bool m_hasJumpOverChecked;

  void Start() {
    if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
      Destroy(this.gameObject);
    }

    // Negative half sprite width minus half screen width: the x where the sprite has fully left
    // the left edge.
    m_leftLimitX = -(this.GetComponentInChildren<SpriteRenderer>().bounds.size.x/2 + Screen.currentResolution.width/2);
    m_spriteWidth = this.GetComponentInChildren<SpriteRenderer>().bounds.size.x;
  }

  void FixedUpdate() {
    // No pause check here; a pause sets the runner's speed to 0, which stops this too.
    moveAtSpeed(this.gameObject, MainCharacter.getCurrentSpeed() * Time.fixedDeltaTime);

    if (transform.position.x < m_leftLimitX) {
      Destroy(this.gameObject);
    }

    // Runs in the fixed step alongside movement; once credit is given the check stops.
    if (!m_hasJumpOverChecked) checkMainCharacterAction();  

    if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
      // During revive the obstacle is credited as destroyed, then removed.
      destroy();
      Destroy(this.gameObject);
    }
  }

  private void checkMainCharacterAction() {
    Vector2 mainCharacterPos = new Vector2(MainCharacter.getCurrentX(), MainCharacter.getCurrentY());
    // Range is measured from this root position with one sprite width as the radius; outside it
    // neither the jump nor the pass is noticed.
    if (Vector2.Distance(mainCharacterPos, this.transform.position) <= m_spriteWidth) {
      
      if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_JUMP) 
        m_hasMainCharacterJumpedInRange = true;

      // There is no height test here: being right of it after a seen jump is enough.
      if (MainCharacter.getCurrentX() > this.transform.position.x && m_hasMainCharacterJumpedInRange && !m_hasCollidedWithMainCharacter) {
        m_hasJumpOverChecked = true;
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.JUMP_OVER, MissionEnums.ObjectiveTargets.OBSTACLE, 1);  

        switch(slowObstacleType) {
          case GameEnums.SlowObstacleTypes.SOT_GUM:
            MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.JUMP_OVER, MissionEnums.ObjectiveTargets.STICKY_GUM, 1);  
            break;
        }
      }
    }
  }

  void OnTriggerEnter2D(Collider2D p_coll2d) {
    // Front collider hits never slow the runner; with no effect or power active nothing happens.
    if (p_coll2d.name == "FrontCollider") {
      if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH) {
        destroy();
      }
      else if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH_RECOVER) {
      }
      else {
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BURRITO ||
          MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH ||
          MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH) {
          destroy();
        }
        else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
          destroy();
          MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
          MainCharacter.run(0f);
        }
      }
    }

    else if (p_coll2d.name == "MainCharacter") {
      if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH) {
        destroy();
      }
      else if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_RUSH_RECOVER) {
      }
      else {
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BURRITO ||
          MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH ||
          MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH) {
          destroy();
        }
        else if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
          // The collider is disabled first so the same contact cannot trigger this again.
          GetComponent<BoxCollider2D>().enabled = false;
          destroy();
          MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
          MainCharacter.run(0f);
        }
        else {
          // Disabling the box collider makes the slow apply once per obstacle.
          GetComponent<BoxCollider2D>().enabled = false;
          RagingBull.setAttackReady(true);
          MainCharacter.panicRun();
          MainCharacter.slow();
          // Blocks the jump-over credit in checkMainCharacterAction.
          m_hasCollidedWithMainCharacter = true;
        }
      }
    }
  }

  private void moveAtSpeed(GameObject p_gameObj, float p_amount) {
    moveLeft(p_gameObj, p_amount);
  }

  private void destroy() {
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

    // Disables the first Collider2D found in this object or its children, which can be the box
    // collider already switched off above.
    GetComponentInChildren<Collider2D>().enabled = false;
    this.GetComponentInChildren<Animator>().Play("DESTROY");
  }
}
