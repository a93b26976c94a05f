/*
 * Catches 2D trigger entries for the attached object and takes no action on any of them.
 */
using UnityEngine;

public class MainCharacterFrontCollider : MonoBehaviour 
{
	// ----------------------------------------
	// OnTriggerEnter2D()
	// 
	// Unity_pre OnTriggerEnter2D.
	// ----------------------------------------
	private void OnTriggerEnter2D(Collider2D p_coll2d)
	{
	}
}
