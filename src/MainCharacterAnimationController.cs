using UnityEngine;

/// <summary>
/// Singleton wrapper around the child Animator; every static method goes through the first instance
/// that ran Awake.
/// </summary>
public class MainCharacterAnimationController : MonoBehaviour
{
	// -- Fields -- //
	private Animator 	m_animator 						= null;
	private float 		m_animSpeed;
	private float 		m_currAnimSpeed;
	private float 		m_prevAnimSpeed;
	private float 		m_animLength;
	private string 		m_animation						= string.Empty;
	private static 		MainCharacterAnimationController s_instance = null;

	// ----------------------------------------
	// Awake()
	// 
	// Unity_pre Awake.
	// ----------------------------------------
	private void Awake()
	{
		// Only the first instance registers, so later copies never replace it.
		if(s_instance == null)
		{
			s_instance = this;
		}

		if(m_animator == null)
		{
			m_animator = GetComponentInChildren<Animator>();
			// The Animator's speed at startup is kept as the baseline that reset() restores.
			m_animSpeed = m_animator.speed;
		}

		// Random.Range with int bounds excludes the upper bound, so this picks one of Idle_1,
		// Idle_2 or Idle_3.
		int l_animChoice = Random.Range(1,4);
		playAnimation("Idle_" + l_animChoice);
	}

	//
	// -- Static -- //

	// ----------------------------------------
	// playAnimation()
	// 
	// Choose and animation to play.
	// ----------------------------------------
	public static void playAnimation(string p_animation)
	{
		if(s_instance != null)
		{
			s_instance.m_animation = p_animation;
			s_instance.m_animator.Play(p_animation);
			s_instance.m_animLength = s_instance.m_animator.GetCurrentAnimatorStateInfo(0).length;
			s_instance.m_currAnimSpeed = s_instance.m_animator.speed;
		}
	}

	// ----------------------------------------
	// getCurrentAnimation()
	// 
	// Current animation.
	// ----------------------------------------
	public static string getCurrentAnimation()
	{
		// Unlike playAnimation and getCurrentAnimationFrame, this and the other getters have no null
		// guard and fail if Awake has not run yet.
		return s_instance.m_animation;
	}

	// ----------------------------------------
	// getCurrentAnimationFramesLengthNormalizedTime()
	// 
	// Get animation length.
	// ----------------------------------------
	public static float getCurrentAnimationFramesLengthNormalizedTime()
	{
		return s_instance.m_animLength;
	}

	// ----------------------------------------
	// getIsCurrentAnimationFinishedByName()
	// 
	// Get loop until end of frame.
	// ----------------------------------------
	public static bool getIsCurrentAnimationFinishedByName(string p_animationName)
	{
		if(s_instance.m_animator.GetCurrentAnimatorStateInfo(0).IsName(p_animationName))
		{
			// normalizedTime reaches 1.0 at the end of one full play of the clip.
			if(s_instance.m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				return true;
			}
			return false;
		}
		// When another state is playing, the named animation counts as finished.
		return true;
	}

	// ----------------------------------------
	// getCurrentAnimationFrame()
	// 
	// Get current animation frames.
	// ----------------------------------------
	public static float getCurrentAnimationFrame()
	{
		// -1 signals that no instance is registered yet.
		float l_normalizeTime = -1;

		if(s_instance != null)
		{
			l_normalizeTime = s_instance.m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		}

		return l_normalizeTime;
	}

	// ----------------------------------------
	// pause()
	// 
	// Pause animator.
	// ----------------------------------------
	public static void pause(bool p_value)
	{
		// A pause already pending keeps its saved speed, and an unpause with none pending does nothing.
		if(p_value == true)
		{
			if(s_instance.m_prevAnimSpeed == 0.0f) s_instance.m_prevAnimSpeed = s_instance.m_currAnimSpeed;
			s_instance.m_currAnimSpeed = 0.0f;
			s_instance.m_animator.speed = s_instance.m_currAnimSpeed;
		}
		else if(s_instance.m_prevAnimSpeed > 0.0f)
		{
			s_instance.m_animator.speed = s_instance.m_prevAnimSpeed;
			s_instance.m_currAnimSpeed = s_instance.m_prevAnimSpeed;
			// Clearing it marks that no pause is pending.
			s_instance.m_prevAnimSpeed = 0.0f;
		}
	}

	// ----------------------------------------
	// reset()
	// 
	// Reset to original speed.
	// ----------------------------------------
	public static void reset()
	{
		if(s_instance.m_animator != null)
		{
			s_instance.m_animator.speed = s_instance.m_animSpeed;
		}
	}
}
