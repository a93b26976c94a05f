using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the board power.
/// </summary>
public class CollectibleBoard : CollectiblePower<CollectibleBoard>
{
	public override PowerTypes getPowerType()
	{
		return PowerTypes.POW_BOARD;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();
	}
}
