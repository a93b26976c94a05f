using UnityEngine;
using Assets.MainEnums;

/// <summary>
/// Power-up pick-up: grants its power for the duration of the power's saved upgrade level. The
/// first one of each kind is the template the shop reads and PowerupsSpawner copies; it hides
/// itself.
/// </summary>
public abstract class CollectiblePower : Collectible
{
	[Tooltip("Tacos to buy each upgrade level; index 0 is the starting level and is never bought")]
	public int[] upgradeCosts;

	[Tooltip("Seconds the power lasts at each upgrade level")]
	public int[] durations;

	/// <summary>
	/// The saved upgrade level of this power.
	/// </summary>
	protected abstract int getUpgradeLevel();

	protected override void collect()
	{
		MainCharacterPower.activatePower(getPowerType(), durations[getUpgradeLevel()]);
	}
}

/// <summary>
/// One kind of power-up: the first one of that kind is its template.
/// </summary>
public abstract class CollectiblePower<T> : CollectiblePower where T : CollectiblePower<T>
{
	private static T s_instance = null;

	public static T getInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		// The first one is the template; copies leave it as it is.
		if (s_instance == null)
		{
			s_instance = (T)this;
			gameObject.SetActive(false);
		}
	}
}
