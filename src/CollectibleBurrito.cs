using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the burrito power.
/// </summary>
public class CollectibleBurrito : CollectiblePower
{
	private static CollectibleBurrito s_instance = null;

	public static CollectibleBurrito getInstance()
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
		return PowerTypes.POW_BURRITO;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();
	}
}
