using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the burrito power.
/// </summary>
public class CollectibleBurrito : CollectiblePower<CollectibleBurrito>
{
	public override PowerTypes getPowerType()
	{
		return PowerTypes.POW_BURRITO;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();
	}
}
