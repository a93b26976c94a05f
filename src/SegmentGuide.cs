/*
 * Marks a level segment. It moves left at the character's speed and, once at x -1901 or less, asks
 * GameManager to load the next randomized segment. Past -4000, after that load, it asks for the
 * previous segment to be unloaded.
 */
using UnityEngine;

public class SegmentGuide : Movable
{
    bool m_hasLoadedNextSegment;

	// Use this for initialization
	void Start ()
    {
        foreach (Transform child in transform)
	    {
            // Tests the guide's own position for every child: at x 1920 or more the child sprites
            // are hidden, otherwise the whole guide is destroyed.
            Vector3 pos = transform.position;
            if (pos.x >= 1920f)
            {
                try
                {  
                    child.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
                catch
                {
                    Debug.LogError("Segment " + gameObject.name + "'s Segment Guide have no SpriteRenderer");
                }
            }
            else
            {
                Destroy(gameObject);
            }
	    }
    }
	
	void FixedUpdate ()
    {
        if (!GameManager.getIsPaused())
        {
            moveLeft(gameObject, MainCharacter.getCurrentSpeed() * Time.fixedDeltaTime);

            // The flag makes the load fire only once and gates the unload on it.
            if (transform.position.x <= -1901f && !m_hasLoadedNextSegment)
            {
                m_hasLoadedNextSegment = true;
                GameManager.loadNextRandomizedSegment();
            }

            if (transform.position.x <= -4000f && m_hasLoadedNextSegment)
            {
                GameManager.unloadPreviousSegment();
            }
        }
    }

    private void moveAtSpeed(GameObject p_gameObj, float p_speed)
    {
        Vector2 pos = new Vector2(p_gameObj.transform.position.x - p_speed * Time.deltaTime, p_gameObj.transform.position.y);
        p_gameObj.transform.position = pos;
    }
}
