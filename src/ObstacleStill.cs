/*
 * A stationary obstacle that moves left each physics step at the character's current speed and is
 * destroyed once it passes m_leftLimitX. Its trigger decides what contact does. Landing on top
 * puts a falling character back to running. A front hit breaks it under rush or a dash, burrito or
 * board power, and otherwise bumps the character. Breaking credits missions, plays a sound and the
 * destroy animation.
 */
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;
using UnityEngine;
using Assets.Utils.Audio;
public class ObstacleStill : Movable
{
    /// <summary>
    /// X below which the object is destroyed: half a sprite width plus an integer-halved screen
    /// width, negated; a 100 wide sprite on a 1920 wide screen gives -(50 + 960) = -1010.
    /// </summary>
    private float m_leftLimitX;
    /// <summary>
    /// Set only by landing on top; once true, every later trigger contact is ignored.
    /// </summary>
    private bool m_hasCollidedWithCharacter;

    void Start()
    {
        // An obstacle that starts while the revive effect runs is removed at once, and FixedUpdate
        // repeats the check for ones already moving.
        if (MainCharacterEffect.getCurrentEffect() == Assets.Gameplay.GameEnums.EffectTypes.EFX_REVIVE)
        {
            Destroy(gameObject);
        }
        m_leftLimitX = -(GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2 + Screen.currentResolution.width / 2);
    }

    void FixedUpdate()
    {
        moveLeft(gameObject, MainCharacter.getCurrentSpeed() * Time.fixedDeltaTime);

        if (transform.position.x < m_leftLimitX)
        {
            Destroy(gameObject);
        }

        if (MainCharacterEffect.getCurrentEffect() == Assets.Gameplay.GameEnums.EffectTypes.EFX_REVIVE)
        {
            Destroy(gameObject);
        }
    }

	void OnTriggerEnter2D (Collider2D p_coll2d)
	{
        if(!m_hasCollidedWithCharacter)
        {
            if (p_coll2d.name == "BottomCollider")
            {
                // Only a falling or dropping character lands; the first child collider is then
                // disabled so this obstacle raises no further triggers.
                if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_FALL
                    || MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_DROP)
                {
                    MainCharacter.run(0);
                    m_hasCollidedWithCharacter = true;
                    GetComponentInChildren<Collider2D>().enabled = false;
                }
            }
            else if (p_coll2d.name == "FrontCollider")
            {
                if (MainCharacterEffect.getCurrentEffect() == Assets.Gameplay.GameEnums.EffectTypes.EFX_RUSH)
                {
                    destroy();
                    MainCharacter.run(0);
                }
                else if (MainCharacterEffect.getCurrentEffect() != Assets.Gameplay.GameEnums.EffectTypes.EFX_RUSH_RECOVER)
                {
                    if (MainCharacterPower.getCurrentActivePower() == Assets.MainEnums.PowerTypes.POW_BURRITO
                        || MainCharacterPower.getCurrentActivePower() == Assets.MainEnums.PowerTypes.POW_NORMAL_DASH
                        || MainCharacterPower.getCurrentActivePower() == Assets.MainEnums.PowerTypes.POW_MEGA_DASH)
                    {
                        destroy();
                    }
                    else if (MainCharacterPower.getCurrentActivePower() == Assets.MainEnums.PowerTypes.POW_BOARD)
                    {
                        // destroy runs before the power is cleared, so its switch still sees the
                        // board power and credits that mission target; the board is then used up.
                        destroy();
                        MainCharacterPower.activatePower(Assets.MainEnums.PowerTypes.POW_NONE, 0);
                        MainCharacter.run(0);
                    }
                    else
                    {
                        // Bumps happen only while the character is still left of the obstacle's
                        // position. A jump or run also disables the collider, while a fall or drop
                        // leaves it enabled.
                        if (MainCharacter.getCurrentX() < transform.position.x)
                        {
                            if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_JUMP
                                || MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_RUN)
                            {
                                GetComponentInChildren<Collider2D>().enabled = false;
                                MainCharacter.bump();
                            }
                            else if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_FALL
                                || MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_DROP)
                                MainCharacter.bump();
                        }
                    }
                }   
            }
        }
    }

    private void moveAtSpeed(GameObject p_gameObj, float p_speed)
    {
        Vector2 pos = new Vector2(p_gameObj.transform.position.x - p_speed * Time.deltaTime, p_gameObj.transform.position.y);
        p_gameObj.transform.position = pos;
    }

    /// <summary>
    /// Each break adds one to the obstacle target and one to the untargeted destroy objective, plus
    /// one to a power target for burrito or board.
    /// </summary>
    private void destroy()
    {
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.OBSTACLE, 1);
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.NONE, 1);

        switch (MainCharacterPower.getCurrentActivePower())
        {
            case Assets.MainEnums.PowerTypes.POW_BURRITO:
                MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_BURRITO, 1);   
                break;
            case Assets.MainEnums.PowerTypes.POW_BOARD:
                MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.DESTROY_OBSTACLES, MissionEnums.ObjectiveTargets.POWER_HOMBREBOARD, 1);
                break;
            default:
                break;
        } 


        AudioManager.playSFX(AudioConstants.SFX_OBS_DESTROY, false, false);
        // The object stays in the scene after the animation and is removed when it moves past
        // m_leftLimitX.
        GetComponentInChildren<Collider2D>().enabled = false;
        GetComponentInChildren<Animator>().Play("DESTROY");
    }
}
