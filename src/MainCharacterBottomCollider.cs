/*
 * Reacts when the attached trigger touches an object tagged Ground, Platform or Obstacle_Still,
 * and uses MainCharacter's current state to decide how the character lands. Depending on state and
 * tag it turns on kinematics, snaps the Y position, and either switches the character to running
 * or makes it fall. When a landing ends in a run, the collider touched is stored on the static
 * instance, where getCollider reads it and resetCollidingObject clears it. The instance is set in
 * Start, so the static methods need Start to have run first.
 */
using UnityEngine;
using Assets.Utils.Audio;

public class MainCharacterBottomCollider : MonoBehaviour
{
	private Collider2D m_collider = null;

	#region Singleton
	public static MainCharacterBottomCollider s_instance = null;
	#endregion

	// ----------------------------------------
	// Start()
	// 
	// Unity_pre Start.
	// ----------------------------------------
	private void Start()
	{
		// Assigned every time Start runs, so a later instance replaces an earlier one.
		s_instance = this;
	}

	// ----------------------------------------
	// OnTriggerEnter2D()
	// 
	// Unity_pre OnTriggerEnter2D.
	// ----------------------------------------
	private void OnTriggerEnter2D(Collider2D p_coll2d)
	{
		// Any other tag is ignored; the three accepted tags all go to the same handler, which
		// branches on the tag again.
		if ( p_coll2d.tag == "Ground" ) 
		{
			updateMainCharacterState(p_coll2d);
		}
		else if ( p_coll2d.tag == "Platform" ) 
		{
			updateMainCharacterState(p_coll2d);
		}
		else if ( p_coll2d.tag == "Obstacle_Still" ) 
		{
			updateMainCharacterState(p_coll2d);
		}
	}

	//
	// -- Getters/Setters -- //

	public static Collider2D getCollider()
	{
		return s_instance.m_collider;
	}

	// ----------------------------------------
	// resetCollidingObject()
	// 
	// Reset collided object.
	// ----------------------------------------
	public static void resetCollidingObject()
	{
		s_instance.m_collider = null;
	}
	
	//
	// -- Logic -- //

	// ----------------------------------------
	// updateMainCharacterState()
	// 
	// Update var to know if on ground or not.
	// ----------------------------------------
	private void updateMainCharacterState(Collider2D p_coll2d)
	{
		// Only RUN, FALL and DROP react; in any other state the contact does nothing.
		switch(MainCharacter.getCurrentState())
		{
			// --- Running --- //
			case MainCharacter.MainCharacterStates.MCS_RUN:
				// While running, only Ground matters: Y is snapped to the ground height and no
				// collider is stored.
				if(p_coll2d.tag == "Ground")
				{
					MainCharacter.enableKinematics(true);
					MainCharacter.setCurrentY(MainCharacter.getGroundY());
				}
			break;

			// --- Falling --- //
			case MainCharacter.MainCharacterStates.MCS_FALL:
				AudioManager.playSFX(AudioConstants.SFX_GROUND_LAND);
				if(p_coll2d.tag == "Obstacle_Still")
				{
					MainCharacter.enableKinematics(true);
					handleCollisionFromTop();
				}
					else
				if(p_coll2d.tag == "Platform")
				{
					MainCharacter.enableKinematics(true);
				}
					else
				if(p_coll2d.tag == "Ground")
				{
					MainCharacter.enableKinematics(true);
					MainCharacter.setCurrentY(MainCharacter.getGroundY());
				}

				// Every accepted tag in the falling case ends here, running at the touched
				// object's Y and keeping that collider for getCollider.
				MainCharacter.run(p_coll2d.gameObject.transform.position.y);
				m_collider = p_coll2d;
			break;

			// --- Dropping --- //
			case MainCharacter.MainCharacterStates.MCS_DROP:
				AudioManager.playSFX(AudioConstants.SFX_GROUND_LAND);
				// Dropping onto a platform moves the character down by the platform's box height
				// and makes it fall, with no collider stored; e.g. Y 5 with a box height of 2
				// becomes 3.
				if(p_coll2d.tag == "Platform")
				{
					//	This will make the character fall in space before running
					MainCharacter.setCurrentY(MainCharacter.getCurrentY() - p_coll2d.gameObject.GetComponentInChildren<BoxCollider2D>().bounds.size.y);
					MainCharacter.fall();
				}
					else
				if(p_coll2d.tag == "Ground")
				{
					MainCharacter.enableKinematics(true);
					MainCharacter.setCurrentY(MainCharacter.getGroundY());
				}
					else
				{
					// Given the tag filter, only Obstacle_Still reaches this branch, so this check
					// always holds.
					if(p_coll2d.tag == "Obstacle_Still")
					{
						MainCharacter.enableKinematics(true);
						handleCollisionFromTop();
					}

					MainCharacter.run(p_coll2d.gameObject.transform.position.y);
					m_collider = p_coll2d;
				}
			break;
		}
	}

	// ----------------------------------------
	// handleCollisionFromTop()
	// 
	// Handle collision from top.
	// ----------------------------------------
	private void handleCollisionFromTop()
	{
		// A positive getBeforeJumpY raises Y by 15, e.g. 40 becomes 55; otherwise Y is written
		// back unchanged.
		if(MainCharacter.getBeforeJumpY() > 0)
		{
			MainCharacter.setCurrentY(MainCharacter.getCurrentY() + 15f);
		}
		else
		{
			MainCharacter.setCurrentY(MainCharacter.getCurrentY());
		}
	}
}
