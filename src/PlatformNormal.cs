/*
 * A plain platform that moves left each physics step by the character's current speed and is
 * destroyed past m_leftLimitX.
 */
using UnityEngine;

public class PlatformNormal : Movable
{
    private float m_leftLimitX;

	// Use this for initialization
	void Start ()
    {
        // The limit is two full sprite widths plus half the screen, negated; a 300 wide sprite on
        // a 1920 wide screen gives -1560.
        m_leftLimitX = -(GetComponentInChildren<SpriteRenderer>().bounds.size.x * 2 + Screen.currentResolution.width * 0.5f);
    }
	
	void FixedUpdate ()
    {
        moveLeft(gameObject, MainCharacter.getCurrentSpeed() * Time.fixedDeltaTime);

        if (transform.position.x < m_leftLimitX)
        {
            Destroy(gameObject);
        }
    }

    private void moveAtSpeed(GameObject p_gameObj, float p_speed)
    {
        Vector2 pos = new Vector2(p_gameObj.transform.position.x - p_speed * Time.deltaTime, p_gameObj.transform.position.y);
        p_gameObj.transform.position = pos;
    }
}
