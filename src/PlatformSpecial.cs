/*
 * A bounce platform that moves left like the others. When the character's bottom collider touches
 * it, it plays a bounce animation and landing sound and launches the character upward by
 * jumpHeight.
 */
using UnityEngine;
using Assets.Utils.Audio;

public class PlatformSpecial : Movable
{
    public float jumpHeight;
    public const string ANIMATION_BOUNCE = "BOUNCE";

    private float m_leftLimitX;

	// Use this for initialization
	void Start ()
    {
        // Removal point is half a sprite width plus half the screen, negated, then 200 further
        // left; a 200 wide sprite on a 1920 wide screen gives -(100 + 960) - 200 = -1260.
        m_leftLimitX = -(GetComponentInChildren<SpriteRenderer>().bounds.size.x/2 + Screen.currentResolution.width / 2) - 200;
    }

    void OnTriggerEnter2D(Collider2D p_coll2d)
    {
        if(p_coll2d.name == "BottomCollider")
        {
            // Falling or dropping always bounces. A running character bounces only when its y is
            // at or above the platform's y, so a run contact from lower down is ignored.
            if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_FALL 
                || MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_DROP)
            {
                gameObject.GetComponentInChildren<Animator>().Play(ANIMATION_BOUNCE);
                AudioManager.playSFX(AudioConstants.SFX_TRAMPOLINE_LAND, false, false);
                    MainCharacter.bounceUp(jumpHeight);
            }
            else if (MainCharacter.getCurrentState() == MainCharacter.MainCharacterStates.MCS_RUN)
            {
                if (MainCharacter.getCurrentY() >= transform.position.y)
                {             
                    gameObject.GetComponentInChildren<Animator>().Play(ANIMATION_BOUNCE);
                    AudioManager.playSFX(AudioConstants.SFX_TRAMPOLINE_LAND, false, false);
                    MainCharacter.bounceUp(jumpHeight);
                }
            }
        }
    }
    
	void FixedUpdate ()
    {
        moveLeft(gameObject, MainCharacter.getCurrentSpeed() * Time.fixedDeltaTime);

        if (transform.position.x < m_leftLimitX)
        {
            Destroy(gameObject);
        }
    }

    private void reposition()
    {
        transform.position = new Vector2(Screen.currentResolution.width / 2 + GetComponentInChildren<SpriteRenderer>().bounds.size.x/2, transform.position.y);
    }

    private void moveAtSpeed(GameObject p_gameObj, float p_speed)
    {
        Vector2 pos = new Vector2(p_gameObj.transform.position.x - p_speed * Time.deltaTime, p_gameObj.transform.position.y);
        p_gameObj.transform.position = pos;
    }
}
