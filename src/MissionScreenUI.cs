using UnityEngine;
using UnityEngine.UI;

public class MissionScreenUI : MonoBehaviour 
{
	public static MissionScreenUI s_instance;
	
	[SerializeField] private Text[] m_missions;

	private void Start()
	{
		s_instance = this;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Gets the missions from the mission manager and updates them.
	/// </summary>
	public void showMissions()
	{
		for(int i=0; i<(SaveManager.getSaveDataManager().getMissions().Length); i++)
		{
			int objectiveNumber = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
			// Each line shows description plus "(progress/target)", such as "(3/10)"; a negative
			// objective number marks an empty slot, which shows blank text.
			int targetAmount = objectiveNumber < 0 ? 0 : MissionsManager.getInstance().objectiveTargetValues[objectiveNumber];
			int currentProgress = MissionsManager.getInstance().getMissionProgress(i);
			
			m_missions[i].text = objectiveNumber < 0 ? string.Empty : MissionsManager.getInstance().objectiveDescriptions[objectiveNumber].ToString() + " (" + currentProgress + "/" + targetAmount + ")";
		}
		
		// The text is filled before the screen is activated so no stale missions appear.
		this.gameObject.SetActive(true);
	}
}
