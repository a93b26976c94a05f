/*
 * A rolling obstacle that moves left faster than the ground, at the runner's speed plus its own
 * speed, and is destroyed past the left screen edge or while the revive effect is active. Update
 * watches for the runner jumping near the first child sprite and then passing right of and above
 * it, crediting jump-over missions once. The child ObstacleRollCollider handles hits and sets
 * hasCollidedWithMainCharacter, which blocks that credit.
 */
using UnityEngine;
using Assets.MainEnums;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;

public class ObstacleRoll : Movable {
  public const string ANIMATION_IDLE = "IDLE";
  public const string ANIMATION_ROLL = "ROLL";

  [Tooltip("this is added to the main character's speed")]
  public float speed;

  /// <summary>
  /// Set by ObstacleRollCollider on the child when this obstacle trips the runner.
  /// </summary>
  [HideInInspector]
  public bool hasCollidedWithMainCharacter;

  private float m_leftLimitX;
  private bool m_hasMainCharacterJumpedInRange;
  /// <summary>
  /// Once true, checkMainCharacterAction is no longer called, so credit is given at most once.
  /// </summary>
  private bool m_hasJumpOverChecked; // for MissionsManager
  private float m_jumpThreshold;

  void Start() {
    if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
      Destroy(this.gameObject);
    }
    
    // Positive half screen width plus half sprite width; FixedUpdate compares x against its
    // negative, where the sprite has left the left edge.
    m_leftLimitX = Screen.currentResolution.width/2 + this.GetComponentInChildren<SpriteRenderer>().bounds.size.x/2;
    // Replaced by twice the runner's jumpHeight as soon as the runner is seen jumping.
    m_jumpThreshold = this.GetComponentInChildren<SpriteRenderer>().bounds.size.x; // width of this sprite type
  }


	void Update () {
    if (!GameManager.getIsPaused()) {
      if (!m_hasJumpOverChecked) checkMainCharacterAction();  

      if (MainCharacterEffect.getCurrentEffect() == GameEnums.EffectTypes.EFX_REVIVE) {
        m_hasMainCharacterJumpedInRange = false;
        m_hasJumpOverChecked = false;
        Destroy(this.gameObject);
      }
    }
	}

  void FixedUpdate() {
    if (!GameManager.getIsPaused()) {
      // Runner speed plus speed, times the fixed step: a runner at 8 and speed 2 move it 10 units
      // per second.
      moveAtSpeed(this.gameObject, (MainCharacter.getCurrentSpeed() + speed) * Time.fixedDeltaTime);
      if (this.transform.position.x <= -m_leftLimitX) {
        m_hasMainCharacterJumpedInRange = false;
        Destroy(this.gameObject);
      }
    }
  }

  private void checkMainCharacterAction() {
    Vector2 mainCharacterPos = new Vector2(MainCharacter.getCurrentX(), MainCharacter.getCurrentY());
    // Distances use the first child, which carries the sprite, not this root.
    Vector2 sprPos = this.transform.GetChild(0).position;

    if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_JUMP) {
      m_jumpThreshold = MainCharacter.getInstance().jumpHeight * 2;
      // The jump must be seen while the runner is within range; a jump observed farther away does
      // not count.
      if (Vector2.Distance(mainCharacterPos, sprPos) <= m_jumpThreshold) {
        m_hasMainCharacterJumpedInRange = true;
      }
    }

    // Credit needs the runner both right of and above the child, after an in-range jump and
    // without a recorded hit.
    if (m_hasMainCharacterJumpedInRange && 
      MainCharacter.getCurrentX() > sprPos.x && 
      MainCharacter.getCurrentY() > sprPos.y && 
      !hasCollidedWithMainCharacter) {
      
      m_hasJumpOverChecked = true;  
      MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.JUMP_OVER, MissionEnums.ObjectiveTargets.OBSTACLE, 1);  
      MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.JUMP_OVER, MissionEnums.ObjectiveTargets.TUMBLE_WEED, 1);  
      m_hasMainCharacterJumpedInRange = false;
    }
  }

  void OnCollisionEnter2D(Collision2D p_coll2d) {
  }

  void OnTriggerEnter2D(Collider2D p_coll2d) {
  }

	private void resetPosition () {
    float screenWidth = Screen.currentResolution.width;
    float spriteWidth = this.GetComponentInChildren<SpriteRenderer>().bounds.size.x;
    float newPosX = this.transform.position.x + screenWidth + spriteWidth;
    this.transform.position = new Vector2(newPosX, this.transform.position.y);
	}

	private void moveAtSpeed(GameObject p_gameObj, float p_amount) {
    moveLeft(p_gameObj, p_amount);
	}
}
