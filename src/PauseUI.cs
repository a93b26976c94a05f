/*
 * Singleton pause screen. Start only registers the instance and hides it. showPauseScreen fills in
 * one text and one check mark per saved mission, then activates the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour 
{
    #region field
    public static PauseUI s_instance;

    [SerializeField]
    UnityEngine.UI.Text[] m_missions;

    [SerializeField]
    Image[] m_missionCheck;
    #endregion

    #region private function
    void Start()
    {
        s_instance = this;
        gameObject.SetActive(false);            
    }
    #endregion

    #region public functions
    public void showPauseScreen()
    {   
        // m_missions and m_missionCheck need at least as many entries as there are saved missions.
        for (int i = 0; i < SaveManager.getSaveDataManager().getMissions().Length; i++)
        {
            int objNum = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
            // A negative objective number marks a slot with no objective: its text is blank and
            // its target is 0. Otherwise the text reads like "description (3/10)".
            int targetAmount = objNum < 0 ? 0 : MissionsManager.getInstance().objectiveTargetValues[objNum];
            int progress = MissionsManager.getInstance().getMissionProgress(i);
            m_missions[i].text = objNum < 0 ? string.Empty : MissionsManager.getInstance().objectiveDescriptions[objNum].ToString() + " (" + progress + "/" + targetAmount + ")";

            bool isComplete = SaveManager.getSaveDataManager().getMissionComplete(i);
            m_missionCheck[i].gameObject.SetActive(isComplete);
        }
        
        gameObject.SetActive(true);
    }
    #endregion
}
