/*
 * Serializable container for the player's persistent state: tacos, scores, upgrade levels, sound
 * settings, energy drinks and missions. Field initializers supply first-run defaults, such as one
 * energy drink, both sound settings on, and the three mission slots holding objectives 0, 1 and 2.
 */
using System;
using UnityEngine;

/// <summary>
/// The three mission arrays are parallel and indexed by slot, while objectivesStatus is indexed by
/// objective number and has room for 50 objectives.
/// </summary>
[System.Serializable]
public class SaveData
{

    //Tutorial.
	public bool hasShownTutorial;

    //Tacos
    public int tacosTotal;
	public int tacosCollectedCtr;

    //Score
    public int score;
	public int topScore;

    //Upgrades
    public int burritoUpgradeLevel;
    public int boardUpgradeLevel;				// for Magic powerup (OPTIONAL 1)
    public int doubleScoreUpgradeLevel;			// for 2x score powerup (OPTIONAL 2)
	//If the player/user chooses to retry the game.
	public bool isGameRetry;

    //Misc
    public bool isFirstRun = true;
    public bool isBgmOn = true;
    public bool isSfxOn = true;

    //Missions and EnergyDrink
    public int energyDrinkStockCtr = 1;
    public int energyDrinkCost = 1;
    public int scoreMultiplier = 1;
    /*
	 * Mission 1 - Slot 1
		Mission 2 - Slot 2
		Mission 3 - Slot 3
    */
    public int[] currMissions = new int[]{0,1,2};
    /*
     * Mission progresses
     * Proress 1 - Slot1 - Mission1
     * Progress 2 - Slot2 - Mission2
     * Progress 3 - Slot3 - Mission3
     */
    public int[] currMissionProgress = new int[3];
    /*
     * Mission Statuses
     * Status 1 - Slot1 - Mission1
     * Status 2 - Slot2 - Mission2
     * Status 3 - Slot3 - Mission3
     */
    public bool[] currMissionStatus = new bool[3];
    /*
    * Objective Statutes.
    * Retrieving objective no. by: i == slot index.slot index[0] is investigated as Objective Number.
    * Objective No.0 - Objective Status - Done
    */
	public bool[] objectivesStatus = new bool[50];

}
