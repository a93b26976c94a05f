/*
 * Holds the single SaveData record that SaveManager loads and saves, and gives the rest of the
 * game get, set and add access to its settings flags, scores, taco and energy drink counts,
 * upgrade levels and mission arrays. Every method reads or writes straight through m_saveData, so
 * setSaveData must have been called first, as SaveManager.load does. Mission methods index three
 * parallel per-slot arrays by mission slot, while objectivesStatus is indexed by objective number.
 * Completing a mission also raises the score multiplier, and spending tacos reports the amount to
 * MissionsManager as mission progress.
 */
using UnityEngine;
using Assets.Utils;
using MissionEnums = Assets.Utils.MissionEnums;

/// <summary>
/// Handles saved-data related methods
/// that are needed to retrieve, update data
/// that are linked in-game, or when menu items
/// are called.
/// </summary>
public class SaveDataManager
{
    /// <summary>
    /// Null until setSaveData runs; every accessor below dereferences it without a check.
    /// </summary>
    private SaveData m_saveData;

    public SaveDataManager()
    {

    }

    public SaveData getSaveData()
    {
        // Returns the stored object itself, so SaveManager.save serializes whatever the setters
        // below have changed.
        return m_saveData;
    }

    public void setSaveData(SaveData p_saveData)
    {
        m_saveData = p_saveData;
    }

    public bool getIsBgmEnabled()
    {
        return m_saveData.isBgmOn;
    }

    public void setIsBgmEnabled(bool p_value)
    {
        m_saveData.isBgmOn = p_value;
    }
    
    public bool getIsSfxEnabled()
    {
        return m_saveData.isSfxOn;
    }

    public void setIsSfxEnabled(bool p_value)
    {
        m_saveData.isSfxOn = p_value;
    }
    
    public bool getIsFirstRun()
    {
        return m_saveData.isFirstRun;
    }

    public void setIsFirstRun(bool p_value)
    {
        m_saveData.isFirstRun = p_value;
    }
    
    public bool getHasShownTutorial()
    {
        return m_saveData.hasShownTutorial;
    }

    public void setHasShownTutorial(bool p_value)
    {
        m_saveData.hasShownTutorial = p_value;
    }

    public int getScore()
    {
        return m_saveData.score;
    }

    public void setScore(int p_value)
    {
        m_saveData.score = p_value;
    }

    public void addToScore(int p_value)
    {
        // Adds onto the running score without any cap; a negative value lowers it.
        m_saveData.score += p_value;
    }
    
    public int getTopScore()
    {
        return m_saveData.topScore;
    }

    public void setTopScore(int p_value)
    {
        m_saveData.topScore = p_value;
    }
    
    public int[] getMissions()
    {
        // Returns the array reference itself, so writes into it change the saved data directly.
        return m_saveData.currMissions;
    }

    public int getObjectiveNumberByMissionIndex(int p_index)
    {
        // The value is an objective number, which indexes objectivesStatus rather than the
        // per-slot arrays.
        return m_saveData.currMissions[p_index];
    }

    public void setNewObjective(int p_missionIndex, int p_newObjectiveNumber)
    {
        m_saveData.currMissions[p_missionIndex] = p_newObjectiveNumber;
    }
    
    public void setMissionComplete(int p_missionIndex)
    {
        // Looks up which objective this slot holds, so the objective's own status can be marked
        // alongside the slot's.
        var objNumber = getObjectiveNumberByMissionIndex(p_missionIndex);
        m_saveData.currMissionStatus[p_missionIndex] = true;
        m_saveData.objectivesStatus[objNumber] = true;
        // Each call raises the multiplier by one, whether or not the slot was already complete.
        incrementScoreMultiplier();
    }

    /// <summary>
    /// phase one of mission: initial
    /// </summary>
    public void resetMissionStatus(int p_missionIndex)
    {
        // Clears both completion and progress for the slot, so a new objective starts from zero.
        m_saveData.currMissionStatus[p_missionIndex] = false;
        m_saveData.currMissionProgress[p_missionIndex] = 0;
    }

    public bool getMissionComplete(int p_missionIndex)
    {
        return m_saveData.currMissionStatus[p_missionIndex];
    }

    public bool[] getObjectivesStatusArray()
    {
        return m_saveData.objectivesStatus;
    }
    
    public bool getStatusByObjectiveNumber(int p_objNumber)
    {
        return m_saveData.objectivesStatus[p_objNumber];
    }

    public int getTacosTotalCount()
    {
        return m_saveData.tacosTotal;
    }

    public void deductFromTacosTotalCount(int p_value)
    {
        m_saveData.tacosTotal -= p_value;
        // Reports the same amount to MissionsManager as spending tacos, so spend missions advance
        // on every deduction.
        MissionsManager.getInstance().addToMissionProgress(MissionEnums.ObjectiveActions.SPEND, MissionEnums.ObjectiveTargets.TACOS, p_value);
    }
    
    public void setTacosTotalCount(int p_value)
    {
        m_saveData.tacosTotal = p_value;
    }
    
    public int getTacosCollectedCount()
    {
        return m_saveData.tacosCollectedCtr;
    }

    public void setTacosCollectedCount(int p_value)
    {
        m_saveData.tacosCollectedCtr = p_value;
    }

    public void addToTacosCollectedCount(int p_value)
    {
        // Raises both counters by the same amount; with a total of 100 and 5 collected so far,
        // adding 3 gives a total of 103 and 8 collected.
        m_saveData.tacosTotal += p_value;
        m_saveData.tacosCollectedCtr += p_value;
    }
    
    public void setEnergyDrinkStockCount(int p_value)
    {
        m_saveData.energyDrinkStockCtr = p_value;
    }
    
    public int getEnergyDrinkStockCount()
    {
        return m_saveData.energyDrinkStockCtr;
    }
    
    public void setEnergyDrinkCost(int p_value)
    {
        m_saveData.energyDrinkCost = p_value;
    }
    
    public int getEnergyDrinkCost()
    {
        return m_saveData.energyDrinkCost;
    }
    
    public int getCurrentBurritoUpgradeLevel()
    {
        return m_saveData.burritoUpgradeLevel;
    }

    public void incrementBurritoUpgradeLevel()
    {
        m_saveData.burritoUpgradeLevel++;
    }

    public int getCurrentBoardUpgradeLevel()
    {
        return m_saveData.boardUpgradeLevel;
    }
    
    public void incrementBoardUpgradeLevel()
    {
        m_saveData.boardUpgradeLevel++;
    }

    public int getCurrentDoubleScoreUpgradeLevel()
    {
        return m_saveData.doubleScoreUpgradeLevel;
    }
    
    public void incrementDoubleScoreUpgradeLevel()
    {
        m_saveData.doubleScoreUpgradeLevel++;
    }

    public int getScoreMultiplier()
    {
        return m_saveData.scoreMultiplier;
    }

    public void incrementScoreMultiplier()
    {
        m_saveData.scoreMultiplier++;
    }

    public void setCurrMissionProgress(int p_index, int p_value)
    {
        m_saveData.currMissionProgress[p_index] = p_value;
    }

    public void addToCurrMissionProgress(int p_index, int p_value)
    {
        // No clamp against the objective's target; callers compare against it themselves.
        m_saveData.currMissionProgress[p_index] += p_value;
    }

    public int getCurrMissionProgress(int p_index)
    {
        return m_saveData.currMissionProgress[p_index];
    }
}
