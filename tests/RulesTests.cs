/*
 * Tests check the save file, missions, a paid purchase, the runner's animation, parameter defaults
 * and analytics grouping by building small scenes through Engine. Each test starts with load or
 * loadSave, which resets Engine and gives it a fresh data directory, so earlier tests leave
 * nothing behind. Engine and the managers are reached through static members shared by every test,
 * so the assembly attribute turns off parallel runs to stop tests from overwriting each other's
 * state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Prime31;
using Tools.Tracking;
using Tools.Utils;
using Assets.Utils.MissionEnums;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules the jobs rest on, reached without the host program: the save file, the tool parameters and
/// the analytics grouping.
/// </summary>
public class RulesTests
{
	/// <summary>
	/// Each call makes a new folder named by a GUID under the temp path, so no two tests share a
	/// save file. The folders are not deleted here.
	/// </summary>
	internal static string newDataPath()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// Engine.reset runs before the data path and the scene are set, so nothing registered by an
	/// earlier test is still there when p_build runs as the Test scene's setup.
	/// </summary>
	internal static void load(string p_dataPath, Action p_build)
	{
		Engine.reset();
		Engine.persistentDataPath = p_dataPath;
		Engine.registerScene("Test", p_build);
		Engine.loadFirstScene("Test");
	}

	/// <summary>
	/// The scene holds only a SaveManager, which reads the save file at p_dataPath or creates it.
	/// </summary>
	static void loadSave(string p_dataPath)
	{
		load(p_dataPath, () => new GameObject("Save").AddComponent<SaveManager>());
	}

	[Fact]
	public void SaveRoundTripsAndFallsBackToDefaults()
	{
		string dir = newDataPath();
		string file = Host.saveFile(dir);

		// With an empty directory, the load writes a new file with default values, so topScore
		// starts at 0.
		loadSave(dir);
		Assert.True(File.Exists(file));
		SaveDataManager data = SaveManager.getSaveDataManager();
		Assert.Equal(0, data.getTopScore());
		data.setTopScore(1234);
		data.setTacosTotalCount(77);
		data.setIsBgmEnabled(false);
		SaveManager.save();

		// Loading the same directory again reads back what SaveManager.save wrote.
		loadSave(dir);
		data = SaveManager.getSaveDataManager();
		Assert.Equal(1234, data.getTopScore());
		Assert.Equal(77, data.getTacosTotalCount());
		Assert.False(data.getIsBgmEnabled());

		// A save that cannot be read for now (another process holds it) is left as it is.
		using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read)) loadSave(dir);
		// The locked file is read without an error being logged, and it still holds 1234.
		Assert.Empty(Engine.errors);
		Assert.Contains("\"topScore\":1234", File.ReadAllText(file));

		// When the JSON cannot be parsed, the load falls back to defaults (topScore 0, BGM on) and
		// writes them over the broken file.
		File.WriteAllText(file, "{ not json");
		loadSave(dir);
		Assert.Equal(0, SaveManager.getSaveDataManager().getTopScore());
		Assert.True(SaveManager.getSaveDataManager().getIsBgmEnabled());
		Assert.Contains("\"topScore\":0", File.ReadAllText(file));
	}

	[Fact]
	public void MissionsCountProgressCompleteAndAreReplaced()
	{
		loadSave(newDataPath());
		Scenes.register(false, true);
		// The Mission scene is added on top of the save scene. The frame lets its objects start
		// before getInstance is called.
		Application.LoadLevelAdditive("Mission");
		Engine.frame();
		MissionsManager missions = MissionsManager.getInstance();
		SaveDataManager data = SaveManager.getSaveDataManager();

		// Mission slots hold objectives 0 (collect 10 tacos), 1 (score 100) and 2 (jump over 3 obstacles).
		missions.addToMissionProgress(ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 4);
		// No slot counts COLLECT SCORE_VALUE, so the 50 is dropped. SCORE ANY sets slot 1 to 7,
		// which gives 4, 7, 0.
		missions.addToMissionProgress(ObjectiveActions.COLLECT, ObjectiveTargets.SCORE_VALUE, 50);
		missions.setMissionProgress(ObjectiveActions.SCORE, ObjectiveTargets.ANY, 7);
		Engine.frame();
		Assert.Equal(new[] { 4, 7, 0 }, new[] { missions.getMissionProgress(0), missions.getMissionProgress(1), missions.getMissionProgress(2) });
		Assert.False(data.getMissionComplete(0));

		// 4 + 6 = 10 meets slot 0's target. After the frame, the mission is complete and the score
		// multiplier is 2.
		missions.addToMissionProgress(ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 6);
		Engine.frame();
		Assert.True(data.getMissionComplete(0));
		Assert.Equal(2, data.getScoreMultiplier());
		// Once the mission is complete, more tacos do not raise its progress past 10.
		missions.addToMissionProgress(ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 6);
		Assert.Equal(10, missions.getMissionProgress(0));

		// setNewMission returns the objective it gives the slot, here 3, and the save records the
		// same number.
		Assert.Equal(3, missions.setNewMission(0));
		Assert.Equal(3, data.getObjectiveNumberByMissionIndex(0));
		// Slot 1 now holds the last objective. After that, replacing slot 2 returns -1 and its
		// progress reads 0.
		data.setNewObjective(1, missions.objectiveActions.Length - 1);
		Assert.Equal(-1, missions.setNewMission(2));
		Assert.Equal(0, missions.getMissionProgress(2));

		// Objective 15 (upgrade a power-up to level 2) shows the highest upgrade level, also when levels tie.
		data.setNewObjective(2, 15);
		// Burrito and board are both at level 1. The tie shows as 1.
		data.incrementBurritoUpgradeLevel();
		data.incrementBoardUpgradeLevel();
		Assert.Equal(1, missions.getMissionProgress(2));
	}

	[Fact]
	public void APaidPurchaseAddsItsPackOfDrinksAndIsSaved()
	{
		// The billing stand-in only answers unpaid; the paid answer comes from this test alone.
		load(newDataPath(), () => { });
		// Going online lets the Intro scene load the shop. Five units of Engine time let it fill
		// the three items.
		Engine.online = true;
		Scenes.register(false, true);
		Engine.loadFirstScene("Intro");
		Engine.run(5);
		Assert.Equal(3, OnlineShopManager.getInstance().getItemList().Count);

		// The paid status raises the drink stock to 13, writes it to the save file and shows the
		// OK popup.
		OnlineShopManager.getInstance().receivePurchaseStatus("0:2:guest");

		Assert.Equal(13, SaveManager.getSaveDataManager().getEnergyDrinkStockCount());
		Assert.Contains("\"energyDrinkStockCtr\":13", File.ReadAllText(Host.saveFile(Engine.persistentDataPath)));
		Assert.True(OkPopUpUI.s_instance.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheRunnersAnimationFinishesAfterOnePlayAndAPauseKeepsItsSpeed()
	{
		Animator animator = null;
		load(newDataPath(), () => { GameObject go = new GameObject("MainCharacter"); animator = go.AddComponent<Animator>(); go.AddComponent<MainCharacterAnimationController>(); });
		// With a length of 2, the animation is not finished at 1.9 but is finished at 2.1.
		Engine.animationLength = 2;
		MainCharacterAnimationController.playAnimation("Trip");
		Engine.run(1.9f);
		Assert.False(MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Trip"));
		Engine.run(0.2f);
		Assert.True(MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Trip"));

		// A second pause keeps the speed saved by the first; an unpause with no pause changes nothing.
		MainCharacterAnimationController.pause(true);
		MainCharacterAnimationController.pause(true);
		MainCharacterAnimationController.pause(false);
		// The speed returns to 1 after one unpause, which shows the second pause did not overwrite
		// the speed saved by the first.
		Assert.Equal(1, animator.speed);
		MainCharacterAnimationController.pause(false);
		Assert.Equal(1, animator.speed);
	}

	[Fact]
	public void ParametersGiveTheDefaultForAnAbsentKey()
	{
		Parameters args = new Parameters();
		args.set("KEY", "value");
		args.set("DEVICES", new ArrayList { "a" });

		// A getter returns the stored value when the key exists and the given default only when it
		// is absent.
		Assert.Equal("value", args.getString("KEY", null));
		Assert.Single(args.getArrayList("DEVICES", null));
		Assert.Null(args.getString("ABSENT", null));
		Assert.True(args.getBool("ABSENT", true));
		Assert.Equal(7, args.getInt("ABSENT", 7));
		Assert.Null(args.getArrayList("ABSENT", null));
	}

	[Fact]
	public void TrackingGroupsTheEventParamsFiveToAParam()
	{
		loadSave(newDataPath());
		Parameters args = new Parameters();
		args.set(FlurryConstants.API_KEY, "key");
		// Initialising with the API key passes it to the session. Clearing the events leaves only
		// the transaction event to check.
		TrackingManager.initialize(TrackerId.TRACKER_FLURRY, args);
		Assert.Equal("key", FlurryAnalytics.sessionKey);
		FlurryAnalytics.events.Clear();

		TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, 10, 5, 1, 1, "Bought");

		// The eight name/value pairs are split five to param1 and three to param2, so there is no
		// param3. HighestScore is 0 because the save is fresh.
		var logged = FlurryAnalytics.events.Single();
		Assert.Equal("003", logged.Key);
		Assert.Equal("{ SubEvent : \"Transaction\", CurrencyType : \"Tacos\", TacosBefore : \"10\", TacosAfter : \"5\", EnergyDrinksBefore : \"1\" }", logged.Value["param1"]);
		Assert.Equal("{ EnergyDrinksAfter : \"1\", Reason : \"Bought\", HighestScore : \"0\" }", logged.Value["param2"]);
		Assert.False(logged.Value.ContainsKey("param3"));
	}
}
