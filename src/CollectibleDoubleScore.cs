using Assets.MainEnums;

/// <summary>
/// Pick-up that grants the double score power.
/// </summary>
public class CollectibleDoubleScore : CollectiblePower
{
	private static CollectibleDoubleScore s_instance = null;

	public static CollectibleDoubleScore getInstance()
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
		return PowerTypes.POW_DOUBLESCORE;
	}

	protected override int getUpgradeLevel()
	{
		return SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();
	}
}
