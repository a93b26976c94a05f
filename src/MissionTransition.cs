/*
 * Slides a UI element with its child images and texts across the screen in two legs, and fades
 * them according to position. After beginTransition, Update moves it right from its starting x and
 * dims it until it reaches the right bound, where it clamps, turns fully transparent and waits. A
 * caller that sees getIsWaiting return true then calls continueTransition, which jumps it to the
 * left bound. It moves right again, brightening, until it passes the starting x, and endTransition
 * restores the position and full opacity. m_willMove, m_isWaiting and m_isMovingIn together hold
 * the phase, and getIsTransitioning stays true from beginTransition until endTransition.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionTransition : MonoBehaviour {
	#region field
    [SerializeField]
    bool m_willMove;
    [SerializeField]
    float m_transitionSpeed;
    [SerializeField]
    float m_transitionBoundLeft;
    [SerializeField]
    float m_transitionBoundRight;

    /// <summary>
    /// World x captured in Start. Both fade fractions are measured against it, and endTransition
    /// snaps back to it.
    /// </summary>
    float m_missionTextPosX;

    Transform m_transform;

    Vector3 m_initPosition;
    /// <summary>
    /// Collected once in Start, so elements added later are not faded.
    /// </summary>
    Image[] m_imageChildren;
    Text[] m_textChildren;

    /// <summary>
    /// True from reaching the right bound until continueTransition; movement stops in the meantime.
    /// </summary>
    bool m_isWaiting;
    /// <summary>
    /// Chooses the fade formula: false fades out toward the right bound, true fades in toward the
    /// starting x.
    /// </summary>
    bool m_isMovingIn;
	#endregion field
	
	#region public function
    public bool getIsWaiting()
    {
        return m_isWaiting;
    }
    public bool getIsTransitioning()
    {
        return m_willMove;
    }

    public void beginTransition()
    {
        // m_isMovingIn is left as it is; it is false after Start or endTransition, so a fresh
        // transition begins with the fade-out leg.
        m_willMove = true;
        m_isWaiting = false;
    }
    public void continueTransition()
    {   //position the text object to left off screen
        m_isWaiting = false;
        m_isMovingIn = true;

        // Only x changes; y and z keep their current values.
        Vector3 pos = m_transform.position;
        pos.x = m_transitionBoundLeft;
        m_transform.position = pos;
    }

    public void endTransition()
    {   //reset to initial settings
        Vector3 pos = m_transform.position;
        pos.x = m_missionTextPosX;
        m_transform.position = pos;

        // Clearing m_willMove halts moveMissionText, and the object rests here until
        // beginTransition is called again.
        m_willMove = false;
        m_isMovingIn = false;

        //set to same color
        foreach (Image i in m_imageChildren)
        {
            Color c = i.color;
            c.a = 1f;
            i.color = c;
        }
        foreach (Text t in m_textChildren)
        {
            Color c = t.color;
            c.a = 1f;
            t.color = c;
        }
    }
	#endregion public function
	
	#region private function
	void Start () {
        m_willMove = false;
        m_isMovingIn = false;
        m_transform = this.gameObject.transform;
        // Taken in Start before any Update moves the object, so it is the resting place that both
        // legs aim to leave and return to.
        m_missionTextPosX = m_transform.position.x;

        m_initPosition = m_transform.localPosition;

        // GetComponentsInChildren also returns components on this object itself, and by default
        // only active ones.
        m_imageChildren = GetComponentsInChildren<Image>();
        m_textChildren = GetComponentsInChildren<Text>();
	}
	
	void Update () {
        moveMissionText();
	}

    void moveMissionText()
    {
        // Distance is speed times frame time, so the slide speed does not depend on frame rate.
        float transitionDistance = m_transitionSpeed * Time.deltaTime;

        if (m_willMove && !m_isWaiting)
        {   //move the image
            // Translate without a space argument moves along the object's own right axis.
            m_transform.Translate( Vector3.right * transitionDistance);

            //check if it is at mid way point
            if (m_transform.position.x >= m_transitionBoundRight)
            {
                Vector3 pos = m_transform.position;
                pos.x = m_transitionBoundRight;
                m_transform.position = pos;

                m_isWaiting = true;

                //fade out
                foreach (Image i in m_imageChildren)
                {
                    Color c = i.color;
                    c.a = 0f;
                    i.color = c;
                }
                foreach (Text t in m_textChildren)
                {
                    Color c = t.color;
                    c.a = 0f;
                    t.color = c;
                }
            }

            // The right-bound check above still runs in this leg, so the starting x has to lie
            // left of the right bound for the fade-in to finish.
            if (m_isMovingIn)
            {   //check if reached original position
                if (m_transform.position.x >= m_missionTextPosX)
                {
                    endTransition();
                }
                else
                {   //set the alpha percent depending on how far it has moved
                    // Fraction of the left-to-start span already covered: with left -10 and start
                    // 0, x = -5 gives 5 / 10 = 0.5 alpha, rising to 1 at the start.
                    float remainDistance = m_missionTextPosX - m_transitionBoundLeft;
                    float distance = m_transform.position.x - m_transitionBoundLeft;

                    foreach (Image i in m_imageChildren)
                    {
                        Color c = i.color;
                        c.a = distance / remainDistance;
                        i.color = c;
                    }
                    foreach (Text t in m_textChildren)
                    {
                        Color c = t.color;
                        c.a = distance / remainDistance;
                        t.color = c;
                    }
                }
            }
            else
            {
                // Fraction of the start-to-right span still ahead: with start 0 and right 10, x =
                // 5 gives (10 - 5) / 10 = 0.5 alpha. On the frame that hits the bound this gives
                // 0, agreeing with the fade-out above.
                float remainDistance = m_transitionBoundRight - m_missionTextPosX;
                float distance = m_transitionBoundRight - m_transform.position.x;

                //fade out
                foreach (Image i in m_imageChildren)
                {
                    Color c = i.color;
                    c.a = distance / remainDistance;
                    i.color = c;
                }
                foreach (Text t in m_textChildren)
                {
                    Color c = t.color;
                    c.a = distance / remainDistance;
                    t.color = c;
                }
            }
        }
    }
	#endregion private function
}
