/*
 * Runs one timed effect at a time on the main character: rush, slow, revive, and the blinking
 * phase that follows a rush. activateEffect records the effect, resets the timers and applies any
 * speed change. Update then advances the active effect on each unpaused frame, counting whole
 * seconds in m_currSec with m_currDT as the sub-second remainder, and removeEffect ends it. Speed
 * changes share a single saved value, m_mainCharPrevSpeed, so the speed from before an effect can
 * be restored. The instance is set in Awake, and every static method reads it.
 */
using UnityEngine;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils.Audio;

public class MainCharacterEffect : MonoBehaviour
{
	#region Editor
	[Tooltip("300 is equals to 96px/sec")]
	public float 	rushSpeed					= 0;
	[Tooltip("value should be in seconds")]
	public int 		rushDuration				= 0;
	[Tooltip("This is the duration of invulnerability in seconds after using rush")]
	public int 		recoverDuration				= 0;
	[Tooltip("300 is equals to 96px/sec")]
	public float 	slowSpeed					= 0;
	[Tooltip("value should be in seconds")]
	public float 	slowDuration				= 0;
	[Tooltip("value should be in seconds")]
	public int 		reviveDuration				= 0;
	#endregion

	/// <summary>
	/// EFX_NONE means no effect; Update takes no action for it.
	/// </summary>
	private GameEnums.EffectTypes	m_currEffect		= GameEnums.EffectTypes.EFX_NONE;
	/// <summary>
	/// Speed saved before a speed-changing effect; zero or below means nothing is saved.
	/// </summary>
	private float 	m_mainCharPrevSpeed			= 0;
	private float 	m_currDT					= 0;
	private int 	m_currSec					= 0;

	#region Singleton
	public static MainCharacterEffect 	s_instance = null;
	#endregion

	// ----------------------------------------
	// activateEffect()
	// 
	// Activate and effect.
	// ----------------------------------------
	public static void activateEffect(GameEnums.EffectTypes p_effect)
	{
		// A rush arriving while rush is active is ignored, so its timer is not restarted; any
		// other effect replaces the current one at once and restarts the count.
		if(s_instance.m_currEffect == GameEnums.EffectTypes.EFX_RUSH && p_effect == GameEnums.EffectTypes.EFX_RUSH)
		{
			return;
		}

		s_instance.m_currEffect 	= p_effect;
		s_instance.m_currDT 		= 0;
		s_instance.m_currSec 		= 0;
		MainCharacter.setAlpha(1);

		switch(s_instance.m_currEffect)
		{
			case GameEnums.EffectTypes.EFX_RUSH:
				MainCharacter.enableRushTrail(true);
                // Any speed saved by an earlier slow is restored first, so the rush saves the base
                // speed. For example, base 300 slowed to 150 has 300 saved; here 300 is restored,
                // saved again, and then rushSpeed is set.
                returnMainCharacterPreviousSpeed();
				changeMainCharacterSpeed(s_instance.rushSpeed);
				AudioManager.playSFX(AudioConstants.SFX_SWIPE_RIGHT);
			break;

			case GameEnums.EffectTypes.EFX_SLOW:
				returnMainCharacterPreviousSpeed();
				changeMainCharacterSpeed(s_instance.slowSpeed);
			break;

			// Revive changes nothing at activation; Update counts it down and then calls run.
			case GameEnums.EffectTypes.EFX_REVIVE:
				
			break;
		}
	}

	// ----------------------------------------
	// getCurrentEffect()
	// 
	// Current effect active.
	// ----------------------------------------
	public static GameEnums.EffectTypes getCurrentEffect()
	{
		return s_instance.m_currEffect;
	}

	// ----------------------------------------
	// changeMainCharacterSpeed()
	// 
	// Change speed.
	// ----------------------------------------
	private static void changeMainCharacterSpeed(float p_speed)
	{
		// Saves and sets only when nothing is saved yet, so a second change with no restore in
		// between keeps the first saved speed and leaves the current speed untouched.
		if(s_instance.m_mainCharPrevSpeed <= 0)
		{
			s_instance.m_mainCharPrevSpeed = MainCharacter.getCurrentSpeed();
			MainCharacter.setSpeed(p_speed);
		}
	}

	// ----------------------------------------
	// returnMainCharacterPreviousSpeed()
	// 
	// Return previous speed.
	// ----------------------------------------
	private static void returnMainCharacterPreviousSpeed()
	{
		// Restores the saved speed and clears it; with nothing saved it does nothing.
		if(s_instance.m_mainCharPrevSpeed > 0.0f)
		{
			MainCharacter.setSpeed(s_instance.m_mainCharPrevSpeed);
			s_instance.m_mainCharPrevSpeed = 0.0f;
		}
	}

	// ----------------------------------------
	// Awake()
	// ----------------------------------------
	private void Awake()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}
	}

	// ----------------------------------------
	// Update()
	// ----------------------------------------
	private void Update()
	{
		// No time accumulates while the game is paused, so every duration counts unpaused seconds
		// only.
		if(GameManager.getIsPaused() == false)
		{
			switch(m_currEffect)
			{
				case GameEnums.EffectTypes.EFX_RUSH:
					rushing();
				break;

				case GameEnums.EffectTypes.EFX_SLOW:
					slowing();
				break;

				case GameEnums.EffectTypes.EFX_REVIVE:
					reviving();
				break;
					
				case GameEnums.EffectTypes.EFX_RUSH_RECOVER:
					recoverFromRush();
				break;
			}
		}
	}

	// ----------------------------------------
	// removeEffect()
	// 
	// Remove effect.
	// ----------------------------------------
	private void removeEffect()
	{
		MainCharacter.setAlpha(1);
		m_currEffect 		= GameEnums.EffectTypes.EFX_NONE;
		m_currSec 			= 0;

		// Speed goes back to the value saved at activation, if any.
		returnMainCharacterPreviousSpeed();
	}

	// ----------------------------------------
	// rushing()
	// 
	// Can't be damaged while rushing.
	// ----------------------------------------
	private void rushing()
	{
		m_currDT += Time.deltaTime;
        // Kinematics and the fire animation are applied again on every rush frame, not only once.
        MainCharacter.enableKinematics(true);
        RushMeterBehavior.s_instance.showFireAnim(true);
		// Each full second adds one to m_currSec; any time beyond 1.0 in that frame is dropped,
		// e.g. 1.02 resets to 0. With rushDuration 3, the rush ends on the third tick.
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0;
			m_currSec++;

			if(m_currSec >= rushDuration)
			{
				MainCharacter.fall();
				removeEffect();
				m_currSec = 0;
                RushMeterBehavior.s_instance.showFireAnim(false);
                MainCharacter.enableRushTrail(false);
				// Calling activateEffect here switches straight to the recover phase and resets
				// the timers and alpha. The repeat-rush guard does not block it, because
				// removeEffect has already set the effect to NONE.
				activateEffect(GameEnums.EffectTypes.EFX_RUSH_RECOVER);
			}
		}
	}

	// ---------------------------------------------
	// recoverFromRush()
	// 
	// Can't be damaged when recovering from rush.
	// ---------------------------------------------
	private void recoverFromRush()
	{
		m_currDT += Time.deltaTime;

		// The checks run in order, so the last threshold passed wins. Below 0.2 s, alpha keeps its
		// last value (1 in the first second, 0.8 after that); it then goes to 0.1, 0.8, 0.1 and
		// 0.8 at 0.2, 0.4, 0.6 and 0.8 s, a blink that repeats every second.
		if(m_currDT >= 0.2f)
		{
			MainCharacter.setAlpha(0.1f);
		}

		if(m_currDT >= 0.4f)
		{
			MainCharacter.setAlpha(0.8f);
		}

		if(m_currDT >= 0.6f)
		{
			MainCharacter.setAlpha(0.1f);
		}

		if(m_currDT >= 0.8f)
		{
			MainCharacter.setAlpha(0.8f);
		}

		if(m_currDT >= 1.0f)
		{
			m_currDT = 0;
			m_currSec++;

			// With recoverDuration 2, the blink runs for two seconds; then alpha returns to 1 and
			// the effect is removed.
			if(m_currSec >= recoverDuration)
			{
				MainCharacter.setAlpha(1.0f);
				m_currSec = 0;
				removeEffect();
			}
		}
	}

	// ---------------------------------------------
	// slowing()
	// 
	// Ends the slow after slowDuration seconds.
	// ---------------------------------------------
	private void slowing()
	{
		m_currDT += Time.deltaTime;
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0;
			m_currSec++;

			// slowDuration is a float compared against whole seconds, so a value of 2.5 ends the
			// slow on the third tick.
			if(m_currSec >= slowDuration)
			{
				// Slow and revive both call run(0) first and then removeEffect, which restores any
				// saved speed.
				MainCharacter.run(0);
				removeEffect();
				m_currSec = 0;
			}
		}
	}

	// ------------------------------------------------
	// reviving()
	// 
	// Can't be damaged while reviving.
	// ------------------------------------------------
	private void reviving()
	{
		m_currDT += Time.deltaTime;
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0;
			m_currSec++;
			if(m_currSec >= reviveDuration)
			{
				MainCharacter.run(0);
				m_currSec = 0;
				removeEffect();
			}
		}
	}
}
