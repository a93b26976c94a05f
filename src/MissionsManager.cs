/*
 * Tracks mission progress against a table of objectives set in the inspector, held as four
 * parallel arrays indexed by objective number. Each saved mission slot holds an objective number,
 * or -1 for none. Gameplay code reports events through addToMissionProgress or setMissionProgress,
 * which update every incomplete slot whose objective matches. Every frame LateUpdate checks each
 * incomplete slot against its target and, once it is met, marks the slot complete, shows a popup
 * and saves. setNewMission gives a slot the next objective after the highest one held by any slot.
 */
using UnityEngine;
using Assets.Utils.MissionEnums;

public class MissionsManager : MonoBehaviour {

	/// <summary>
	/// The four arrays are read at the same index, so each needs an entry for every objective
	/// number a slot can hold.
	/// </summary>
	public string[] objectiveDescriptions;						//Assign the objective description string
	public ObjectiveActions[] objectiveActions;					//Assign the objective action
	public ObjectiveTargets[] objectiveTargets;					//Assign the objective target
	public int[] objectiveTargetValues;							//Assign the objective target's value

	private static MissionsManager s_instance = null;
	
	/// <summary>
	/// Returns null until a MissionsManager has run Awake.
	/// </summary>
	public static MissionsManager getInstance(){
		return s_instance;
	}
	
	// Use this for initialization
	void Awake () {
		// Only the first instance registers; later ones stay active but getInstance never returns
		// them.
		if(s_instance == null){
			s_instance = this;
		}
	}

	public void addToMissionProgress(ObjectiveActions p_action, ObjectiveTargets p_target, int p_value){
		for (int i = 0; i <  SaveManager.getSaveDataManager().getMissions().Length; i++){
			if(!SaveManager.getSaveDataManager().getMissionComplete(i)){
				//Get the objective number of the current mission
				int objectiveNo = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
				// Progress is added only when both the action and the target match exactly, unlike
				// setMissionProgress, which also accepts ANY.
				if(objectiveNo >= 0 && objectiveActions[objectiveNo] == p_action && objectiveTargets[objectiveNo] == p_target){
					//Add to the current mission progress
					SaveManager.getSaveDataManager().addToCurrMissionProgress(i, p_value);
				}
			}
		}
	}
	public void setMissionProgress(ObjectiveActions p_action, ObjectiveTargets p_target, int p_value){
		for (int i = 0; i <  SaveManager.getSaveDataManager().getMissions().Length; i++){
			if(!SaveManager.getSaveDataManager().getMissionComplete(i)){
				//Get the objective number of the current mission
				int objectiveNo = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
				if(objectiveNo >= 0 && objectiveActions[objectiveNo] == p_action){
					// Passing ObjectiveTargets.ANY sets every incomplete slot with a matching
					// action, whatever its target.
					if(p_target == ObjectiveTargets.ANY || objectiveTargets[objectiveNo] == p_target){
						//Set the current mission progress
						SaveManager.getSaveDataManager().setCurrMissionProgress(i, p_value);
					}
				}
			}
		}
	}
	public int getMissionProgress(int p_index){
		int objectiveNo = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(p_index);
		if(objectiveNo < 0) return 0;
		ObjectiveActions objAct = objectiveActions[objectiveNo];
		ObjectiveTargets objTgt = objectiveTargets[objectiveNo];
		//Exception for level up powerups
		if(objAct ==  ObjectiveActions.LEVEL && objTgt == ObjectiveTargets.POWERUP){
			int burritoLvl = SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();
			int boardLvl = SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();
			int scoreLvl = SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();
			if(burritoLvl >= boardLvl && burritoLvl >= scoreLvl){
				return burritoLvl;
			}else if(boardLvl >= scoreLvl && boardLvl >= burritoLvl){
				return boardLvl;
			}else if(scoreLvl > burritoLvl && scoreLvl > boardLvl){
				return scoreLvl;
			}
		}
		//Normal values, return the current mission progress
		return SaveManager.getSaveDataManager().getCurrMissionProgress(p_index);
	}

	/// <summary>
	/// Example: slots hold objectives 4, 7 and -1, so the candidate is 8; if objectiveActions has
	/// only 8 entries, the slot is given -1 and -1 is returned.
	/// </summary>
	public int setNewMission(int p_missionIndex){
		int highestObjIdx = -1;
		//Find the highest current objective number
		for (int i = 0; i <  SaveManager.getSaveDataManager().getMissions().Length; i++){
			// The slot being replaced is part of the scan, so its old objective number also counts
			// toward the highest.
			if(highestObjIdx < SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i)){
				highestObjIdx = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
			}
		}
		highestObjIdx++;
		if(highestObjIdx >= objectiveActions.Length){
			//No more objective to give. Replace the current one with no objective.
			SaveManager.getSaveDataManager().setNewObjective(p_missionIndex, -1);
			return -1;
		}
		//Update the mission with new objective
		SaveManager.getSaveDataManager().setNewObjective(p_missionIndex, highestObjIdx);
		//Return the new objective's index
		return highestObjIdx;
	}

	/// <summary>
	/// The completion flag is set before saving, so the saved data records it and LateUpdate skips
	/// this slot from the next frame on.
	/// </summary>
	private void updateObjectiveAtMissionIndex(int p_missionIndex){
		//update the mission as completed
		SaveManager.getSaveDataManager().setMissionComplete(p_missionIndex);
		//show the complete popup..
		MissionPopUpBehavior.s_instance.showMissionPopUp();
		//Save data
		SaveManager.save();
	}

	void LateUpdate(){
		//Check for mission data's complete status
		for (int i = 0; i < SaveManager.getSaveDataManager().getMissions().Length; i++){
			//Only validate against missions that are not completed
			if(!SaveManager.getSaveDataManager().getMissionComplete(i)){
				//Get the objective number
				int objectiveNo = SaveManager.getSaveDataManager().getObjectiveNumberByMissionIndex(i);
				//Only check against valid objectives
				if(objectiveNo < 0) continue;
				// Slot indexes at or beyond the number of objective descriptions are not checked.
				if(i < objectiveDescriptions.Length){
					ObjectiveActions objAct = objectiveActions[objectiveNo];
					ObjectiveTargets objTgt = objectiveTargets[objectiveNo];
					int objTgtVal = objectiveTargetValues[objectiveNo];
					//Exception for level up powerups
					if(objAct == ObjectiveActions.LEVEL &&
					   objTgt == ObjectiveTargets.POWERUP){

						//check to see if 1 powerup is updated with the value.
						if(checkLevelAction(objTgtVal)){
							// A powerup level mission completes as soon as any single upgrade
							// reaches the target value.
							updateObjectiveAtMissionIndex(i);
						}

					}else if (SaveManager.getSaveDataManager().getCurrMissionProgress(i) >= objTgtVal){
						//Update objective
						updateObjectiveAtMissionIndex(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Example: levels 1, 4 and 2 with a target of 3 return true, because the board level alone
	/// reaches it.
	/// </summary>
	private bool checkLevelAction(int p_value){
		int burritoLvl = SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();
		int boardLvl = SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();
		int scoreLvl = SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();
		if(burritoLvl >= p_value || boardLvl >= p_value || scoreLvl >= p_value){
			return true;
		}
		return false;
	}
}
