using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the board power.
/// </summary>
public class CollectibleBoard : CollectiblePower
{
	private static CollectibleBoard s_instance = null;

	public static CollectibleBoard getInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		// The first one is the template; copies leave it as it is.
		if (s_instance == null)
		{
			s_instance = this;
			gameObject.SetActive(false);
		}
	}

	public override PowerTypes getPowerType()
	{
		return PowerTypes.POW_BOARD;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();
	}
}
