using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the double score power.
/// </summary>
public class CollectibleDoubleScore : CollectiblePower<CollectibleDoubleScore>
{
	public override PowerTypes getPowerType()
	{
		return PowerTypes.POW_DOUBLESCORE;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();
	}
}
