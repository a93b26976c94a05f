using UnityEngine;

/// <summary>
/// With each new level segment, may place a copy of one of the power-up templates ahead of the
/// runner.
/// </summary>
public class PowerupsSpawner : MonoBehaviour
{
	private static PowerupsSpawner s_instance = null;

	[Tooltip("The chance of a power-up with each new segment(0%-100% ONLY)")]
	public int spawnPercentage;

	void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Called once per segment load. The copy goes one screen width ahead of the runner, at its
	/// template's height.
	/// </summary>
	public static void checkIfWouldSpawn()
	{
		// Range(0, 100) yields 0..99, so a chance of 30 passes for 30 of the 100 values.
		if (Random.Range(0, 100) < s_instance.spawnPercentage)
		{
			CollectiblePower[] templates = { CollectibleBurrito.getInstance(), CollectibleBoard.getInstance(), CollectibleDoubleScore.getInstance() };
			CollectiblePower template = templates[Random.Range(0, templates.Length)];

			Vector3 pos = new Vector3(MainCharacter.getCurrentX() + Screen.currentResolution.width, template.transform.position.y, 0);
			CollectiblePower clone = Instantiate(template, pos, Quaternion.identity) as CollectiblePower;
			clone.enableMovement();
		}
	}
}
