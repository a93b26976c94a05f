/*
 * Spawns rolling obstacles by cloning a template child. Nothing spawns until the character has run
 * distanceTier meters; that fires one spawn attempt. After it, attempts repeat every
 * spawnPerMinute * 60 seconds. Each attempt succeeds with spawnPerMinutePercentage chance and
 * makes one to count clones spaced along x. The static reset bumps a shared counter that each
 * spawner notices on its next Update, which restarts its tier and timer.
 */
using UnityEngine;
using System;
using Assets.Gameplay;
using Assets.Utils.Audio;

public class RollingObstaclesSpawner : MonoBehaviour {

    /// <summary>
    /// Counted up by the static reset; each spawner restarts its tier and timer on its next Update
    /// that sees a count it has not seen.
    /// </summary>
    private static int s_resetCount = 0;
    private int m_resetsSeen;

    public static void reset()
    {
        s_resetCount++;
    }

    [Tooltip("The distance travelled(Meters) before spawning")]
    public int distanceTier;

    [Tooltip("The number to be spawned")]
    public int count;

    [Tooltip("The distance gap between each spawned")]
    public int distanceGap;

    [Tooltip("This now indicates every how often they spawn after after the distance tier is reached")]
    public float spawnPerMinute;

    [Tooltip("This will now be the spawning chance after the distance tier is reached(0%-100% ONLY)")]
    public int spawnPerMinutePercentage;

    private float m_currDT;

    [SerializeField]
    private GameObject m_refObject;

    private int m_currentDistanceTier;

	/// <summary>
	/// The chance is clamped to 0..100 before any spawn, so willBeShown sees only that range.
	/// </summary>
	void Awake ()
    {
        if (spawnPerMinutePercentage > 100)
	    {
		    spawnPerMinutePercentage=100;
	    }
	 
	    if(spawnPerMinutePercentage < 0) 
	    {
		    spawnPerMinutePercentage=0;
	    }
        //Store Reference To Obstacle
        foreach (Transform child in transform)
        {
            // When no template is assigned, the first child becomes it, with physics made
            // kinematic and its rolling script disabled so it stays put; clones switch both back
            // on.
            if (m_refObject == null)
            {
                m_refObject = child.gameObject;
                m_refObject.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
                m_refObject.GetComponentInChildren<ObstacleRoll>().enabled = false;
            }
        }

        m_currentDistanceTier = distanceTier;
    }

    bool willBeShown()
    {
	    int randomNumber;
	 	 
	    //Will always be false
	    if (spawnPerMinutePercentage <= 0)
	    {
		    return false;
	    }
	 
	    //Will always be true
	    if (spawnPerMinutePercentage >= 100)
	    {
		    return true;
	    }
	 
	    //Will spawn randomly based on the spawnPerMinutePercentage value
	    // Range(0, 100) yields 0..99, so a chance of 30 passes for 30 of the 100 values.
	    randomNumber = UnityEngine.Random.Range (0, 100);
	 
	    return randomNumber < spawnPerMinutePercentage;
    }

    void spawn()
    {
         if (willBeShown())
	    {
		    // Range with int bounds excludes the maximum, so the count is 1 to count; with count 3
		    // it is 1, 2 or 3.
		    int spawnCount = UnityEngine.Random.Range(0,count) + 1;
            
		    for (int i=0; i < spawnCount; i++) {

                // Clones start half the screen plus one sprite width right of origin, each 32 *
                // distanceGap further right; with distanceGap 2 they are 64 apart. The y is half
                // the screen height plus the sprite height.
                Vector3 pos = new Vector3(Screen.currentResolution.width/2 + GetComponentInChildren<SpriteRenderer>().bounds.size.x + i * (32 * distanceGap), Screen.currentResolution.height/2 + GetComponentInChildren<SpriteRenderer>().bounds.size.y, 0);         

                //Instantiate Copies			 
                GameObject clone = Instantiate(m_refObject, pos, Quaternion.identity) as GameObject;
                clone.GetComponentInChildren<Rigidbody2D>().isKinematic = false;
                clone.GetComponentInChildren<ObstacleRoll>().enabled = true;

                AudioManager.playSFX(AudioConstants.SFX_TUMBLEWEED, false, false);
		    }
	    }      
    }

    void Update ()
    {
        if (m_resetsSeen != s_resetCount)
        {
            m_resetsSeen = s_resetCount;
            m_currentDistanceTier = distanceTier;
            m_currDT = 0;
        }

        if (!GameManager.getIsPaused()
            && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BULL_RAN_OVER
            && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_BUMP
            && MainCharacter.getCurrentState() != MainCharacter.MainCharacterStates.MCS_TRIP)
        {
            // A tier of 0 means the milestone is past, so the timer runs; with spawnPerMinute 0.5
            // an attempt happens every 30 seconds. The timer advances only in frames that pass the
            // pause and state check.
            if (m_currentDistanceTier == 0)
            {
                m_currDT += Time.deltaTime;

                if (m_currDT >= spawnPerMinute * 60)
                {
                    m_currDT = 0;
                    spawn();
                }
            }
            else if (MainCharacter.getCurrentMeterRan() >= m_currentDistanceTier && m_currentDistanceTier > 0)
            {
                // Zeroing the tier makes this branch fire once and hands over to the timer.
                m_currentDistanceTier = 0;
                spawn();
            }

        }

	}
}
