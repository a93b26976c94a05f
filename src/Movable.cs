using UnityEngine;

/// <summary>
/// Base of everything that scrolls with the level: each one moves itself left by the runner's
/// speed, so the runner seems to run forward.
/// </summary>
public class Movable : MonoBehaviour, IMovable
{
	/// <summary>
	/// Moves the object left by p_amount world units; its height and depth stay as they are.
	/// </summary>
	public void moveLeft(GameObject p_gameObj, float p_amount)
	{
		Vector3 pos = p_gameObj.transform.position;
		pos.x -= p_amount;
		p_gameObj.transform.position = pos;
	}
}
