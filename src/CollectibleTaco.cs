using Assets.MainEnums;
using Assets.Utils.Audio;
using Assets.Utils.MissionEnums;

/// <summary>
/// Taco placed in a level segment: counts for the run (which also fills the rush meter and the
/// HUD counter), plays the pick-up sound and counts for taco missions.
/// </summary>
public class CollectibleTaco : Collectible
{
	protected override void collect()
	{
		SessionDataManager.getInstance().incrementTacosCollected();
		AudioManager.playSFX(AudioConstants.SFX_TACO_PICKUP);
		MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 1);
	}

	/// <summary>
	/// A taco grants no power.
	/// </summary>
	public override PowerTypes getPowerType()
	{
		return PowerTypes.POW_NONE;
	}
}
