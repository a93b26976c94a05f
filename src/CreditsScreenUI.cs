/*
 * Registers the single credits panel in s_instance and hides it at startup.
 */
using UnityEngine;

public class CreditsScreenUI : MonoBehaviour 
{
	public static CreditsScreenUI s_instance;
	private void Start()
	{
		s_instance = this;
		this.gameObject.SetActive(false);
	}
}
