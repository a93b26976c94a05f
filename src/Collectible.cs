using UnityEngine;
using Assets.MainEnums;

/// <summary>
/// Pick-up that scrolls left with the runner's speed and is used up when the runner touches it.
/// </summary>
public abstract class Collectible : Movable, ICollectible
{
	private float m_leftLimitX;

	void Start()
	{
		// Off-screen limit: half the sprite width past the left screen edge.
		m_leftLimitX = -(GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2 + Screen.currentResolution.width / 2);
	}

	void FixedUpdate()
	{
		updateMovement(Time.fixedDeltaTime);
	}

	/// <summary>
	/// Only the runner's body collider counts, so one touch collects once.
	/// </summary>
	void OnTriggerEnter2D(Collider2D p_coll2d)
	{
		if (p_coll2d.name == "MainCharacter")
		{
			collect();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// What the runner gets on touching it.
	/// </summary>
	protected abstract void collect();

	public abstract PowerTypes getPowerType();

	/// <summary>
	/// Pick-ups keep their height.
	/// </summary>
	public void updateVerticalMovement(float p_deltaTime)
	{
	}

	public void updateMovement(float p_deltaTime)
	{
		moveLeft(gameObject, MainCharacter.getCurrentSpeed() * p_deltaTime);

		if (transform.position.x < m_leftLimitX)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Shows the object (a copy of a hidden template), so it starts moving.
	/// </summary>
	public void enableMovement()
	{
		gameObject.SetActive(true);
	}
}
