using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs of a run, each played from the start through the start program (issue: gameplay jobs during a
/// run). The segments Run (only tacos) and Course (tacos, trampoline, platform, obstacle, gum) give a job its
/// chance (--level); a seed picks where the random spawns fall. Times count from the run's start (RUN).
/// </summary>
public class GameplayTests
{
	const string RUN = Host.TO_INITIAL_PHASE + Host.START_RUN;

	static string play(string p_script, string p_options, string p_dataDir = null)
	{
		return Host.play(RUN + p_script, p_options, p_dataDir);
	}

	/// <summary>A save folder whose three missions are these entries of the Mission scene's list.</summary>
	static string missions(int p_a, int p_b, int p_c)
	{
		return Host.withSave("{\"currMissions\":[" + p_a + "," + p_b + "," + p_c + "]}");
	}

	/// <summary>Where the first sprite of that name is: { x, y }.</summary>
	static int[] at(string p_shown, string p_sprite)
	{
		Match m = Regex.Match(p_shown, "sprite " + Regex.Escape(p_sprite) + " at \\((-?\\d+), (-?\\d+)\\)");
		Assert.True(m.Success, p_sprite + " is not shown");
		return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
	}

	[Fact]
	public void TapJumpsSwipeDownDropsAndSwipeRightRushesWithAFullMeter()
	{
		string output = play("swipe right\nwait 0.1\ntap\nwait 0.25\nshow\nwait 3.75\nshow\nswipe down\nwait 0.26\nshow\n"
			+ "wait 0.2\nswipe right\nwait 0.6\nclick pause\nshow\n", "--level Course", missions(4, 12, 2));

		// A swipe starts with a touch, which jumps; with an empty meter no rush follows, and a tap in the
		// air does not jump again (the runner is already coming down from its jumpHeight).
		string jump = Host.shown(output, 1);
		Assert.Contains("[Jump]", jump);
		Assert.InRange(at(jump, "MainCharacter")[1], 0, 140);
		Assert.DoesNotContain("RushTrail", jump);
		Assert.Contains("image  rush_head: rush_head_idle", jump);
		// Bounced onto the platform, swipe down drops through it while it is still overhead.
		Assert.Contains("MainCharacter at (-400, 80) [Run]", Host.shown(output, 2));
		string drop = Host.shown(output, 3);
		Assert.True(at(drop, "MainCharacter")[1] < 0);
		Assert.Contains("PlatformNormal at (-453, -15)", drop);
		// Five tacos filled the meter: the rush smashes the obstacle and counts for its missions.
		string rush = Host.shown(output, 4);
		Assert.Contains("MainCharacter at (-400, -99) [Dash]", rush);
		Assert.Contains("sprite RushTrail", rush);
		Assert.Contains("image  rush_fire: rush_fire", rush);
		Assert.Matches("ObstacleStill at .*\\[DESTROY\\]", rush);
		Assert.Contains("pause_mission1: Do a taco rush (1/1)", rush);
		Assert.Contains("pause_mission2: Destroy 5 obstacles (1/5)", rush);
	}

	[Fact]
	public void TacosCountOnTheHudFillTheMeterAndAreSavedAtTheEnd()
	{
		string dir = Host.newDataDir();
		string output = play("wait 1.5\nshow\nwait 0.6\nshow\nwait 12\nshow\n", "--level Course", dir);

		string first = Host.shown(output, 1), all = Host.shown(output, 2);
		Assert.Contains("text   action_tacos: 1\n", first);
		Assert.Contains("image  rush_fill: rush_bar fill 0.2\n", first);
		Assert.Contains("text   action_tacos: 5\n", all);
		Assert.Contains("image  rush_fill: rush_bar\n", all);
		Assert.Contains("image  rush_head: rush_head_ready", all);
		Assert.Contains("sfx_pow_meter_max", all);
		Assert.Contains("text   dbr_scroreinfo_tacosCount: 5", Host.shown(output, 3));
		Assert.Contains("TacosBefore : \"0\", TacosAfter : \"5\"", output);
		Assert.Contains("\"tacosTotal\":5,", File.ReadAllText(Host.saveFile(dir)));
	}

	[Fact]
	public void AStillObstacleCarriesOrBumpsAndTheGumSlowsTheRunnerForTheBull()
	{
		string output = play("wait 5.45\ntap\nwait 0.6\nshow\nwait 1\nshow\nwait 0.5\nshow\nwait 3.5\nshow\nwait 1.5\nshow\n", "--level Course");

		// Landed on the obstacle, the runner runs on its top.
		string carried = Host.shown(output, 1);
		Assert.Contains("MainCharacter at (-400, -30) [Run]", carried);
		Assert.InRange(at(carried, "ObstacleStill")[0], -440, -360);
		// The gum slows the runner (the level moves at half speed) and readies the bull behind him.
		string slowed = Host.shown(output, 2), later = Host.shown(output, 3);
		Assert.Contains("[Panic]", slowed);
		Assert.Contains("BullSprite at (-700, -110)", slowed);
		Assert.Contains("sfx_slow_obstacle", slowed);
		Assert.InRange(at(slowed, "ObstacleSlow")[0] - at(later, "ObstacleSlow")[0], 100, 150);
		// After attackWaitTime it charges and runs him over: the run ends straight at the debriefing.
		Assert.Contains("MainCharacter at (-400, -120) [Trip]", Host.shown(output, 4));
		Assert.Contains("dbr_scroreinfo_scoreCount", Host.shown(output, 5));
		Assert.DoesNotContain("continue_countdown", output);

		// Without a jump the runner runs into it.
		Assert.Contains("MainCharacter at (-400, -120) [Bump]", Host.shown(play("wait 6.5\nshow\n", "--level Course"), 1));

		// A clean jump over the gum counts for its missions.
		string jumped = Host.shown(play("wait 5.45\ntap\nwait 0.8\ntap\nwait 1.5\nclick pause\nshow\n", "--level Course", missions(7, 2, 12)), 1);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", jumped);
		Assert.Contains("pause_mission1: Jump over a sticky gum (1/1)", jumped);
		Assert.Contains("pause_mission2: Jump over 3 obstacles (1/3)", jumped);
	}

	[Fact]
	public void RollingObstaclesFallRollAndTripOrCountWhenJumpedOver()
	{
		string output = play("wait 11\nshow\nwait 0.5\nshow\nwait 0.8\nshow\n", "--level Run --seed 7");

		Assert.True(at(Host.shown(output, 1), "Tumbleweed")[1] > 0);
		string rolling = Host.shown(output, 2);
		Assert.Equal(-170, at(rolling, "Tumbleweed")[1]);
		string tripped = Host.shown(output, 3);
		Assert.Contains("MainCharacter at (-400, -120) [Trip]", tripped);
		Assert.Contains("sfx_trip", tripped);

		// Each of the two jumped over counts once.
		string jumped = Host.shown(play("wait 11.55\ntap\nwait 0.7\ntap\nwait 1\nclick pause\nshow\n", "--level Run --seed 7", missions(8, 2, 12)), 1);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", jumped);
		Assert.Contains("pause_mission1: Jump over 2 tumbleweeds (2/2)", jumped);
		Assert.Contains("pause_mission2: Jump over 3 obstacles (2/3)", jumped);

		// The board's free hit smashes one tumbleweed once: one destroy, and the runner runs on.
		string smashed = Host.shown(play("wait 12.1\nclick pause\nshow\n", "--level Run --seed 24", missions(4, 12, 2)), 1);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", smashed);
		Assert.Matches("Tumbleweed at .*\\[DESTROY\\]", smashed);
		Assert.Contains("pause_mission2: Destroy 5 obstacles (1/5)", smashed);
	}

	[Fact]
	public void AFlyingObstacleIsWarnedFollowingTheRunnerThenTripsOrIsDodged()
	{
		string output = play("wait 7.9\nshow\ntap\nwait 0.3\nshow\nwait 2.7\nshow\nwait 1\nshow\n", "--level Run --seed 26");

		Assert.Contains("Warning_Sign at (560, -120) [warning_blink_play]", Host.shown(output, 1));
		string up = Host.shown(output, 2);
		Assert.InRange(at(up, "Warning_Sign")[1], -100, at(up, "MainCharacter")[1] - 100);
		Assert.Contains("Obstacle_Flying_1(Clone) at (470, -120)", Host.shown(output, 3));
		Assert.Contains("MainCharacter at (-400, -120) [Trip]", Host.shown(output, 4));

		string dodged = Host.shown(play("wait 11.5\ntap\nwait 1\nclick pause\nshow\n", "--level Run --seed 26", missions(5, 2, 12)), 1);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", dodged);
		Assert.Contains("pause_mission1: Dodge 2 hawks (1/2)", dodged);
		// A hawk smashed by a rush counts as destroyed, not as dodged too.
		string smashed = Host.shown(play("wait 11\nswipe right\nwait 1.3\nclick pause\nshow\n", "--level Run --seed 26", missions(5, 2, 12)), 1);
		Assert.Contains("pause_mission1: Dodge 2 hawks (0/2)", smashed);
		Assert.Contains("pause_mission3: Destroy 5 obstacles (1/5)", smashed);

		// A run that ends while a hawk flies leaves none in the next run.
		output = play("wait 10.9\nshow\nclick pause\nclick replay\nclick confirm\nwait 1.5\ntap\nwait 1\nshow\n", "--level Run --seed 26");
		Assert.Contains("Obstacle_Flying_1(Clone)", Host.shown(output, 1));
		Assert.DoesNotContain("Obstacle_Flying", Host.shown(output, 2));
	}

	[Fact]
	public void ATrampolineBouncesOntoAPlatformAndTheRunnerFallsAtItsEnd()
	{
		string output = play("wait 3.5\nshow\nwait 0.5\nshow\nwait 1\nshow\nwait 0.5\nshow\n", "--level Course");

		string bounced = Host.shown(output, 1);
		Assert.Contains("MainCharacter at (-400, 294)", bounced);
		Assert.Contains("PlatformSpecial at (-591, -190) [BOUNCE]", bounced);
		Assert.Contains("MainCharacter at (-400, 80) [Run]", Host.shown(output, 2));
		string falling = Host.shown(output, 3);
		Assert.InRange(at(falling, "MainCharacter")[1], -119, 79);
		Assert.True(at(falling, "PlatformNormal")[0] + 150 < -440);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", Host.shown(output, 4));
	}

	[Fact]
	public void TheBullChargesAtItsDistanceTierUnlessRushLeavesItBehind()
	{
		string output = play("wait 18.5\nshow\nwait 2.5\nshow\nwait 0.5\nshow\nwait 2\nshow\n", "--level Run --seed 6");

		Assert.Contains("BullSprite at (-700, -110)", Host.shown(output, 1));
		Assert.True(at(Host.shown(output, 2), "BullSprite")[0] > -700);
		Assert.Contains("MainCharacter at (-400, -120) [Trip]", Host.shown(output, 3));
		Assert.Contains("dbr_scroreinfo_scoreCount", Host.shown(output, 4));
		Assert.DoesNotContain("continue_countdown", output);

		output = play("wait 18.5\nswipe right\nwait 0.5\nshow\nwait 3\nclick pause\nshow\n", "--level Run --seed 6", missions(6, 2, 12));
		Assert.DoesNotContain("BullSprite", Host.shown(output, 1));
		string escaped = Host.shown(output, 2);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", escaped);
		Assert.Contains("pause_mission1: Outrun the raging bull (1/1)", escaped);
	}

	[Fact]
	public void PowerUpsPlacedPerSegmentGiveTheirPowerForTheirDuration()
	{
		// The burrito: the aura smashes obstacles, for durations[0] = 5 seconds.
		string output = play("show\nwait 2\nshow\nwait 4\nshow\nwait 1.5\nclick pause\nshow\n", "--level Course --seed 15", missions(12, 16, 2));
		Assert.Contains("Burrito(Clone) at (600, -100)", Host.shown(output, 1));
		string aura = Host.shown(output, 2);
		Assert.Contains("sprite Aura at (-400, -120)", aura);
		Assert.Contains("image  burrito_icon: burrito", aura);
		Assert.Contains("image  powerup_mask: powerup_timer fill 0.02", aura);
		string smash = Host.shown(output, 3);
		Assert.Contains("ObstacleStill at (-361, -155) [DESTROY]", smash);
		Assert.Contains("powerup_timer fill 0.68", smash);
		string over = Host.shown(output, 4);
		Assert.DoesNotContain("Aura", over);
		Assert.DoesNotContain("burrito_icon", over);
		Assert.Contains("pause_mission2: Destroy 3 obstacles with the burrito (2/3)", over);

		// The board: 10% faster, and one obstacle hit for free.
		output = play("wait 2\nshow\nwait 0.5\nshow\nwait 3.5\nshow\n", "--level Course --seed 1");
		string board = Host.shown(output, 1);
		Assert.Contains("MainCharacter at (-400, -120) [Board_Run]", board);
		Assert.Contains("image  board_icon: board", board);
		Assert.Contains("sfx_segway", board);
		Assert.InRange(at(board, "PlatformSpecial")[0] - at(Host.shown(output, 2), "PlatformSpecial")[0], 281, 300);
		string hit = Host.shown(output, 3);
		Assert.Matches("ObstacleStill at .*\\[DESTROY\\]", hit);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", hit);
		Assert.DoesNotContain("board_icon", hit);
		// Run out by its duration, the board takes its 10% back once: as fast as a run without it.
		output = play("wait 9\nshow\nwait 0.5\nshow\n", "--level Run --seed 1");
		Assert.InRange(at(Host.shown(output, 1), "Taco")[0] - at(Host.shown(output, 2), "Taco")[0], 285, 300);

		// Double score: the multiplier doubles, in green, for 8 seconds.
		output = play("wait 9\nshow\nwait 8\nshow\n", "--level Run --seed 13");
		Assert.Contains("text   multiplier: x6 (green)", Host.shown(output, 1));
		Assert.Contains("image  doublescore_icon: double_score", Host.shown(output, 1));
		Assert.Contains("text   multiplier: x3\n", Host.shown(output, 2));
	}

	[Fact]
	public void InitialPhasePurchasesSpendTacosAndStartTheRunWithTheirPower()
	{
		string dir = Host.newDataDir();
		const string RETRY = "click pause\nclick replay\nclick confirm\nwait 1.5\n";
		string output = Host.play(Host.TO_INITIAL_PHASE + "click normal\nwait 0.5\ntap\nshow\nwait 10\nshow\n" + RETRY + "show\nclick mega\nwait 0.5\nshow\n"
			+ RETRY + "click plusfive\nwait 1\nshow\n", "--cheats", dir);

		Assert.Contains("TacosBefore : \"99999\", TacosAfter : \"99499\", EnergyDrinksBefore : \"9999\" }, param2={ EnergyDrinksAfter : \"9999\", Reason : \"Activated Item NormalDash\"", output);
		// No jump while dashing; the dash ends at its distance.
		string dash = Host.shown(output, 1);
		Assert.Contains("MainCharacter at (-400, -120) [Dash]", dash);
		Assert.Contains("sprite NormalDashTrail", dash);
		Assert.Contains("[Run]", Host.shown(output, 2));
		Assert.DoesNotContain("DashTrail", Host.shown(output, 2));
		Assert.Contains("text   text_tacos: 99499", Host.shown(output, 3));
		Assert.Contains("sprite MegaDashTrail", Host.shown(output, 4));
		Assert.Contains("Reason : \"Activated Item PlusFive\"", output);
		Assert.Contains("text   multiplier: x8", Host.shown(output, 5));
		Assert.Contains("\"tacosTotal\":96499,", File.ReadAllText(Host.saveFile(dir)));

		// Too few tacos: the buttons are greyed out, so nothing is spent and the run does not start.
		output = Host.play(Host.TO_INITIAL_PHASE + "click normal\nwait 0.5\nshow\n");
		Assert.Contains("error: no active, interactable button named normal", output);
		Assert.DoesNotContain("Activated Item", output);
		Assert.Contains("press  outside\n", Host.shown(output, 1));
	}

	[Fact]
	public void MissionsCountCompleteWithAPopUpAndShowTheirProgress()
	{
		string output = play("wait 5\nshow\nclick pause\nshow\nclick home\nclick confirm\nwait 1\nclick mission\nshow\n", "--level Run");

		string done = Host.shown(output, 1);
		Assert.Contains("text   mission_popup_text: Mission complete!", done);
		Assert.Contains("text   multiplier: x2", done);
		Assert.Contains("sfx_mission_complete", done);
		string paused = Host.shown(output, 2);
		Assert.Contains("text   pause_mission1: Collect 10 tacos (10/10)", paused);
		Assert.Contains("image  pause_check1: check", paused);
		Assert.Contains("text   pause_mission2: Score 100 points (60/100)", paused);
		string screen = Host.shown(output, 3);
		Assert.Contains("text   missions_mission1: Collect 10 tacos (10/10)", screen);
		Assert.Contains("text   missions_mission3: Jump over 3 obstacles (0/3)", screen);

		// A slot left empty once every objective is used up shows blank on each screen.
		output = play("click pause\nshow\nclick home\nclick confirm\nwait 1\nclick mission\nshow\n", "--level Run", missions(0, -1, 2));
		Assert.Matches("pause_mission1: .*\n  text   pause_mission3: ", Host.shown(output, 1));
		Assert.Matches("missions_mission1: .*\n  text   missions_mission3: ", Host.shown(output, 2));
	}

	[Fact]
	public void PauseResumesAfterACountdownConfirmsLeavingAndEndsTheRunWhenTooLong()
	{
		string output = play("click pause\nwait 1\nshow\nclick resume\nwait 0.5\nshow\nwait 2.1\nshow\nwait 1\nshow\nkey escape\nshow\n"
			+ "key escape\nwait 3.2\nfocus lost\nshow\nclick home\nshow\nclick cancel\nshow\nclick replay\nclick confirm\nwait 1.5\nshow\n", "--level Run");

		string paused = Host.shown(output, 1);
		Assert.Contains("text   pause_mission2: Score 100 points (4/100)", paused);
		Assert.Contains("press  pause home replay resume", paused);
		Assert.Contains("image  countdown: countdown_3", Host.shown(output, 2));
		Assert.Contains("image  countdown: countdown_1", Host.shown(output, 3));
		Assert.Contains("text   action_score: 4\n", Host.shown(output, 3));
		Assert.DoesNotContain("countdown", Host.shown(output, 4));
		Assert.DoesNotContain("action_score: 4\n", Host.shown(output, 4));
		Assert.Contains("press  pause home replay resume", Host.shown(output, 5));
		Assert.Contains("SubEvent : \"AppInterrupt\", ScreenName : \"ActionPhase\"", output);
		Assert.Contains("press  pause home replay resume", Host.shown(output, 6));
		Assert.Contains("text   yesno_text: Leave this run for the main menu?", Host.shown(output, 7));
		Assert.Contains("press  pause home replay resume", Host.shown(output, 8));
		Assert.Contains("text   initial_mission1:", Host.shown(output, 9));

		// Paused past minutesPausedAllowed (2 minutes of whole seconds), the run is over.
		output = play("click pause\nwait 120\nshow\nwait 3\nshow\n", "--level Run");
		Assert.DoesNotContain("dbr_scroreinfo_scoreCount", Host.shown(output, 1));
		Assert.Contains("dbr_scroreinfo_scoreCount: 4", Host.shown(output, 2));
	}

	[Fact]
	public void AnEnergyDrinkContinuesTheRunAndItsCostDoubles()
	{
		string output = play("wait 10\nshow\nclick drink\nwait 0.5\nshow\nwait 1\nshow\nwait 8.2\nshow\nclick drink\nwait 2\nshow\nclick ok\nwait 2.1\nshow\n", "");

		Assert.Contains("text   continue_drinks: 1\n  text   continue_cost: x 1", Host.shown(output, 1));
		Assert.Contains("EnergyDrinksBefore : \"1\" }, param2={ EnergyDrinksAfter : \"0\", Reason : \"Used Continue\"", output);
		Assert.Contains("image  ReviveImageUI: revive", Host.shown(output, 2));
		Assert.Contains("MainCharacter at (-400, -120) [Run]", Host.shown(output, 3));
		Assert.Contains("text   continue_drinks: 0\n  text   continue_cost: x 2", Host.shown(output, 4));
		// Too few drinks: the OK pop-up, and the countdown waits until it is closed.
		string refused = Host.shown(output, 5);
		Assert.Contains("text   ok_text: You do not have enough energy drinks.", refused);
		Assert.Contains("text   continue_countdown: 3", refused);
		Assert.Contains("text   continue_countdown: 1", Host.shown(output, 6));
		Assert.DoesNotContain("ok_text", Host.shown(output, 6));
	}
}
