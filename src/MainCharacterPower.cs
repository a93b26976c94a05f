/*
 * Runs the character's single active power-up. activatePower undoes the outgoing power's effects,
 * applies the new power's speed, animation, score multiplier and visuals, and restarts the timer.
 * Update then ticks the timed powers once per unpaused second, or for the two dashes checks the
 * distance run. Each timed power ends by calling activatePower with POW_NONE, which turns off all
 * trails and the aura, so teardown happens on that one path. The instance is set in Awake, and
 * every static method except getInstance reads it.
 */
using UnityEngine;

using Assets.MainEnums;

public class MainCharacterPower : MonoBehaviour
{
	#region Editor
	/// <summary>
	/// Dash speeds are passed straight to MainCharacter.setSpeed, unlike the board, which scales
	/// the current speed.
	/// </summary>
	public int 	normalDashSpeed			= 0;
	public int 	normalDashDistance		= 0; // In meters
							
	public int 	megaDashSpeed			= 0;
	public int 	megaDashDistance		= 0; // In meters 
	#endregion

	/// <summary>
	/// POW_NONE means no power; Update takes no action for it, and any power may replace it.
	/// </summary>
	private PowerTypes 	m_currPower		= PowerTypes.POW_NONE;
	private float 		m_currDT		= 0.0f;
	private int 		m_currSec		= 0;
	/// <summary>
	/// Length in whole seconds for the timed powers; the dashes end by distance instead, so this
	/// value is not checked for them.
	/// </summary>
	private int 		m_duration		= 0;

	/// <summary>
	/// Speed saved when a dash starts; zero means nothing is saved, and a dash changes speed only
	/// while it is zero.
	/// </summary>
	private float 		m_mainCharPrevSpeed	= 0.0f;

	#region Singleton 
	private static MainCharacterPower s_instance = null;
	#endregion

	//
	// -- Getters/Setters -- //

	public static MainCharacterPower getInstance()
	{
		return s_instance;
	}

	// ---------------------------------------------
	// activatePower()
	// 
	// Activate power.
	// ---------------------------------------------
	public static void activatePower(PowerTypes p_power, int p_durationSeconds = 1)
	{
		// --- If normal dash or mega dash are active we can't activate another powerup, unless PowerTypes.NONE --- //
		if(s_instance.m_currPower == PowerTypes.POW_NORMAL_DASH && p_power != PowerTypes.POW_NONE)
		{
			return;
		}

		if(s_instance.m_currPower == PowerTypes.POW_MEGA_DASH && p_power != PowerTypes.POW_NONE)
		{
			return;
		}

		// --- If they do activate with 0 seconds return --- //
		if(p_power != PowerTypes.POW_NONE && p_durationSeconds <= 0)
		{
			// A real power with a duration of zero or less only makes the character fall and
			// changes no state. POW_NONE skips this check, which is why the timers can end powers
			// by passing 0.
			MainCharacter.fall();
			return;
		}

		// --- Control VFX --- //
		if(p_power == PowerTypes.POW_NONE)
		{
			MainCharacter.enableAuraEffect(false);
			MainCharacter.enableRushTrail(false);
			MainCharacter.enableNormalDashTrail(false);
			MainCharacter.enableMegaDashTrail(false);

			// Also clears the power-up display.
			PowerUpBehavior.s_instance.showPowerUp(PowerTypes.POW_NONE, 0);
		}

		if(p_power != PowerTypes.POW_NONE && p_durationSeconds > 0)
		{
			PowerUpBehavior.s_instance.showPowerUp(p_power, p_durationSeconds);
		}

		// --- Kill any tier active --- //
		if(MainCharacterEffect.getCurrentEffect() == Assets.Gameplay.GameEnums.EffectTypes.EFX_RUSH_RECOVER)
		{
			// Activating EFX_NONE resets the effect timers and sets alpha to 1, so the blinking
			// after a rush stops when a new power comes in.
			MainCharacterEffect.activateEffect(Assets.Gameplay.GameEnums.EffectTypes.EFX_NONE);
		}

        // --- Reset stuff before activating new power --- //
        switch(s_instance.m_currPower)
        {
            // This switch sees the outgoing power, because m_currPower is only overwritten further
            // down.
            case PowerTypes.POW_BURRITO:
                MainCharacter.enableAuraEffect(false);
            break;

            case PowerTypes.POW_BOARD:
                // Undoes the board bonus: 100 becomes 110 with the board and 100 again when it ends.
                float l_currSpeed = MainCharacter.getCurrentSpeed() / 1.1f;
                MainCharacter.setSpeed(l_currSpeed);
                MainCharacterAnimationController.playAnimation("Run");
            break;

            case PowerTypes.POW_DOUBLESCORE:

            break;
        }

		// Timers restart on every call that gets this far, including POW_NONE, which sets
		// m_duration to 0.
		s_instance.m_currDT 		= 0.0f;
		s_instance.m_currSec 		= 0;
		s_instance.m_duration 		= p_durationSeconds;
		s_instance.m_currPower 		= p_power;

		MainCharacter.stopLoopingSfx();
		// Integer halving on every call that gets this far: 4 becomes 2, 3 becomes 1, and 1
		// becomes 0.
		int l_multiplierValue = PowerUpBehavior.s_instance.getMultiplierIconValue() / 2;
		PowerUpBehavior.s_instance.setMultiplierIconValue(l_multiplierValue);
		// The extra score multiplier is reset to 1 here; double score sets it back to 2 below.
		GameManager.setAdditionalScoreMultiplier(1);

		switch(s_instance.m_currPower)
		{
			case PowerTypes.POW_BURRITO:
				// Burrito, board and double score mark RagingBull as left behind; the dashes and
				// plus five do not.
				RagingBull.setIsLeftBehind(true);
				MainCharacter.enableAuraEffect(true);
			break;

			case PowerTypes.POW_BOARD:
				RagingBull.setIsLeftBehind(true);
				// Adds 10% to the current speed, e.g. 100 becomes 110; the outgoing-power switch
				// divides by 1.1 on the next activation.
				float l_newSpeed = MainCharacter.getCurrentSpeed() + (MainCharacter.getCurrentSpeed() * 0.1f);
				MainCharacter.setSpeed(l_newSpeed);
				MainCharacterAnimationController.playAnimation("Board_Run");
				AudioManager.playSFX((int)SoundFX.BOARD_RUN, false, true);
			break;

			case PowerTypes.POW_DOUBLESCORE:
				RagingBull.setIsLeftBehind(true);
				GameManager.setAdditionalScoreMultiplier(2);
			break;

			case PowerTypes.POW_NORMAL_DASH:
				// --- This prevents speed issues after using consecutive power-ups --- //
				if(s_instance.m_mainCharPrevSpeed <= 0.0f)
				{
					// Mission progress is counted only when the dash actually starts, that is,
					// when no speed was already saved.
					s_instance.m_mainCharPrevSpeed 	= MainCharacter.getCurrentSpeed();
					MissionsManager.getInstance().addToMissionProgress(Assets.Utils.MissionEnums.ObjectiveActions.USE,
																	   Assets.Utils.MissionEnums.ObjectiveTargets.POWER_NORMAL_DASH, 
																	   1);

					MainCharacter.setSpeed(s_instance.normalDashSpeed);
					MainCharacter.enableNormalDashTrail(true);

					// --- Run it through rush tier to prevent damage --- //
					MainCharacter.rush();
				}
			break;
				
			case PowerTypes.POW_MEGA_DASH:
				// --- This prevents speed issues after using consecutive power-ups --- //
				if(s_instance.m_mainCharPrevSpeed <= 0.0f)
				{
					s_instance.m_mainCharPrevSpeed 	= MainCharacter.getCurrentSpeed();
					MissionsManager.getInstance().addToMissionProgress(Assets.Utils.MissionEnums.ObjectiveActions.USE,
																	   Assets.Utils.MissionEnums.ObjectiveTargets.POWER_MEGA_DASH, 
																	   1);

					MainCharacter.setSpeed(s_instance.megaDashSpeed);
					MainCharacter.enableMegaDashTrail(true);

					// --- Run it through rush tier to prevent damage --- //
					MainCharacter.rush();
				}
					
			break;

			case PowerTypes.POW_PLUS_FIVE:
				// Plus five takes effect at once: it sets a session flag and counts mission
				// progress, then clears the power and timers, so Update does nothing and later
				// powers are not blocked.
				s_instance.m_currPower = PowerTypes.POW_NONE;
				SessionDataManager.getInstance().setIsPlusFivePowerActive(true);
				MissionsManager.getInstance().addToMissionProgress(Assets.Utils.MissionEnums.ObjectiveActions.USE,
																   Assets.Utils.MissionEnums.ObjectiveTargets.POWER_PLUS_FIVE, 
																   1);
				s_instance.m_duration 		= 0;
				s_instance.m_currDT 		= 0.0f;
				s_instance.m_currSec 		= 0;
			break;
		}
	}

	// ----------------------------------------
	// getCurrentActivePower()
	// 
	// Get current active power.
	// ----------------------------------------
	public static PowerTypes getCurrentActivePower()
	{
		return s_instance.m_currPower;
	}

	// ----------------------------------------
	// reset()
	// 
	// Reset speed and powerType.
	// ----------------------------------------
	public static void reset()
	{
		// Clears the power state without touching speed, trails or the multiplier; unlike
		// activatePower, it also clears the saved dash speed.
		s_instance.m_currPower = PowerTypes.POW_NONE;
		s_instance.m_currDT = 0.0f;
		s_instance.m_currSec = 0;
		s_instance.m_duration = 0;
		s_instance.m_mainCharPrevSpeed = 0.0f;
	}

	// ----------------------------------------
	// Awake()
	// 
	// Unity_pre Awake.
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
	// 
	// Unity_pre Update
	// ----------------------------------------
	private void Update()
	{
		// Paused frames add no time, so every duration counts unpaused seconds.
		if(GameManager.getIsPaused() == false)
		{
			switch(m_currPower)
			{
				case PowerTypes.POW_BURRITO:
					updateBurrito();
				break;

				case PowerTypes.POW_BOARD:
					updateBoard();
				break;

				case PowerTypes.POW_DOUBLESCORE:
					updateDoubleScore();
				break;
					
				case PowerTypes.POW_NORMAL_DASH:
					updateNormalDash();
				break;

				case PowerTypes.POW_MEGA_DASH:
					updateMegaDash();
				break;

				default:
				break;
			}
		}
	}

	// ----------------------------------------
	// updateBurrito()
	// 
	// Aura effect.
	// ----------------------------------------
	private void updateBurrito()
	{
		m_currDT += Time.deltaTime;
		// Counts whole seconds: with m_duration 5, the burrito ends on the fifth tick, and time
		// beyond 1.0 in the ticking frame is dropped.
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0.0f;
			m_currSec++;
			if(m_currSec >= m_duration)
			{
				activatePower(PowerTypes.POW_NONE, 0);
			}
		}
	}

	// ----------------------------------------
	// updateBoard()
	// 
	// Skate board effect.
	// ----------------------------------------
	private void updateBoard()
	{
		// Uses the same one-second count as the burrito.
		m_currDT += Time.deltaTime;
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0.0f;
			m_currSec++;
			if(m_currSec >= m_duration)
			{
				// The switch in activatePower sees BOARD as the current power and removes its 10%.
				activatePower(PowerTypes.POW_NONE, 0);
			}
		}
	}

	// ----------------------------------------
	// updateDoubleScore()
	// 
	// Double score effect.
	// ----------------------------------------
	private void updateDoubleScore()
	{
		m_currDT += Time.deltaTime;
		if(m_currDT >= 1.0f)
		{
			m_currDT = 0.0f;
			m_currSec++;
			if(m_currSec >= m_duration)
			{
				// The icon value is halved here and then again inside activatePower, e.g. 4
				// becomes 2 and then 1.
				int l_multiplierValue = PowerUpBehavior.s_instance.getMultiplierIconValue() / 2;
				PowerUpBehavior.s_instance.setMultiplierIconValue(l_multiplierValue);
				GameManager.setAdditionalScoreMultiplier(1);
				activatePower(PowerTypes.POW_NONE, 0);
			}
			else
			{
				// The extra multiplier is set back to 2 on each tick while time remains.
				GameManager.setAdditionalScoreMultiplier(2);
			}
		}
	}

	// ----------------------------------------
	// updateNormalDash()
	// 
	// Normal dash to run until distance.
	// ----------------------------------------
	private void updateNormalDash()
	{
		// This ends by distance and is checked on every unpaused frame, not once per second.
		if(MainCharacter.getCurrentMeterRan() >= s_instance.normalDashDistance)
		{
			MainCharacter.setSpeed(MainCharacter.getInstance().runSpeedMin);
			// Clearing the saved speed before activatePower lets the next dash save a fresh speed
			// and set its own speed.
			m_mainCharPrevSpeed = 0;
			activatePower(PowerTypes.POW_NONE, 0);
		}
	}

	// ----------------------------------------
	// updateMegaDash()
	// 
	// Mega dash to run until distance.
	// ----------------------------------------
	private void updateMegaDash()
	{
		if(MainCharacter.getCurrentMeterRan() >= s_instance.megaDashDistance)
		{
			// Ends the same way as the normal dash: minimum run speed, saved speed cleared, then
			// POW_NONE turns off the trails and resets the timers.
			MainCharacter.setSpeed(MainCharacter.getInstance().runSpeedMin);
			m_mainCharPrevSpeed = 0;
			activatePower(PowerTypes.POW_NONE, 0);
		}
	}
}
