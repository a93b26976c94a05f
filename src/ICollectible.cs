/*
 * Contract for pickups: each reports its PowerTypes value and updates its movement by delta time.
 */
using UnityEngine;
using Assets.MainEnums;

/// <summary>
/// ICollectible interface.
/// </summary>
public interface ICollectible
{
    PowerTypes getPowerType();
	void updateVerticalMovement (float p_deltaTime);
	void updateMovement (float p_deltaTime);
    void enableMovement();
}
