using Assets.Utils.Audio;

/// <summary>
/// The runner's sounds, cast to int for AudioManager; the values are indexes in the same effect
/// table as AudioConstants.
/// </summary>
public enum SoundFX
{
	RUN					= AudioConstants.SFX_RUN,
	JUMP				= AudioConstants.SFX_JUMP,
	TRIP				= AudioConstants.SFX_TRIP,
	COLLISION			= AudioConstants.SFX_BUMP,
	BOARD_RUN			= AudioConstants.SFX_SEGWAY,
	SLOW_DOWN_ACQUIRED	= AudioConstants.SFX_SLOW_OBSTACLE,
	/// <summary>
	/// Only ever stopped, never played, so it names an index nothing else plays.
	/// </summary>
	BIGHEAD_LOOP		= AudioConstants.SFX_DASH,
}
