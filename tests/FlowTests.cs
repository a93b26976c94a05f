/*
 * Plays the game's main flow end to end by feeding command scripts to the start program through
 * Host.play. It checks what the show commands print and the save file left in the data folder.
 * Each test builds a script, sometimes with its own data folder, then reads listings by number
 * with Host.shown and matches their texts, buttons, sprites and sounds. Shared pieces from Host
 * reach the first phase of play and start a run.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game's main flow, played through the start program as a player would (issue: the start).
/// </summary>
public class FlowTests
{
	/// <summary>
	/// Reads the integer after "text &lt;name&gt;: " in a listing, so "text   action_score: 57"
	/// gives 57. p_text goes into the pattern unescaped, and a name that is not found makes
	/// int.Parse fail the test.
	/// </summary>
	static int number(string p_shown, string p_text)
	{
		return int.Parse(Regex.Match(p_shown, "text +" + p_text + ": (-?\\d+)").Groups[1].Value);
	}

	[Fact]
	public void LaunchShowsTheIntroThenTheMainMenu()
	{
		string output = Host.play("wait 1\nshow\nwait 3\nshow\n");

		Assert.Contains("sprite IntroLogo", Host.shown(output, 1));
		Assert.Contains("SubEvent : \"AppStart\"", output);
		string menu = Host.shown(output, 2);
		Assert.Contains("text   mm_bestscore: 0", menu);
		Assert.Contains("press  mission settings shop play", menu);
		Assert.Contains("sound  bgm_mp", menu);
		Assert.Contains("sprite Ground", menu);
	}

	[Fact]
	public void SaveIsWrittenReadBackAndReplacedWhenCorrupt()
	{
		string dir = Host.newDataDir();
		string file = Host.saveFile(dir);
		Host.play("wait 4\n", "", dir);
		Assert.Contains("\"topScore\":0", File.ReadAllText(file));

		// The next launch must read the edited values back: 321 as the menu's best score and 45 as
		// the TotalTacos analytics field.
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"topScore\":0", "\"topScore\":321").Replace("\"tacosTotal\":0", "\"tacosTotal\":45"));
		string menu = Host.shown(Host.play("wait 4\nshow\nclick shop\nshow\n", "", dir), 1);
		Assert.Contains("text   mm_bestscore: 321", menu);
		Assert.Contains("TotalTacos : \"45\"", Host.play("wait 4\n", "", dir));

		// An unreadable save must give the defaults back and be written over with a fresh one.
		File.WriteAllText(file, "corrupt");
		Assert.Contains("text   mm_bestscore: 0", Host.shown(Host.play("wait 4\nshow\n", "", dir), 1));
		Assert.Contains("\"topScore\":0", File.ReadAllText(file));
	}

	[Fact]
	public void FirstPlayGoesThroughTheTutorialIntoARun()
	{
		// A tap before the start panel has slid on, and a click on the main menu's play button that has slid
		// off, press nothing.
		string output = Host.play("wait 4\nclick play\nshow\nclick next\nshow\nclick next\nshow\nclick close\ntap\nwait 1\nshow\ntap\nwait 0.1\nshow\nwait 1\nshow\nwait 1\nclick play\nshow\n");

		Assert.Contains("press  mission settings shop play next", Host.shown(output, 1));
		Assert.Contains("play prev next", Host.shown(output, 2));
		Assert.Contains("play prev close", Host.shown(output, 3));
		// Listings 4 to 7 follow the close: the start panel, the jump after a tap, and two
		// readings a second apart over which the score must rise.
		string initial = Host.shown(output, 4);
		Assert.Contains("text   initial_mission1:", initial);
		Assert.Contains("text   initial_mission3:", initial);
		Assert.Contains("press  outside\n", initial);
		Assert.Contains("[Jump]", Host.shown(output, 5));
		string early = Host.shown(output, 6), later = Host.shown(output, 7);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", later);
		Assert.Contains("error: no active, interactable button named play", output);
		Assert.DoesNotContain("initial_mission1", later);
		Assert.True(number(later, "action_score") > number(early, "action_score"));
	}

	[Fact]
	public void ARunEndedByAnObstacleCountsDownToTheDebriefing()
	{
		string dir = Host.newDataDir();
		// Sixteen listings half a second apart, after the first five seconds, cover the crash and
		// the 3, 2, 1 countdown; the seventeenth is the debriefing.
		string output = Host.play(Host.TO_INITIAL_PHASE + Host.START_RUN + "wait 5\n" + string.Concat(Enumerable.Repeat("show\nwait 0.5\n", 16)) + "show\n", "", dir);

		Assert.Matches("MainCharacter at .*\\[(Bump|Trip)\\]", output);
		Assert.Matches("continue_countdown: 3(.|\n)*continue_countdown: 2(.|\n)*continue_countdown: 1", output);
		string debriefing = Host.shown(output, 17);
		Assert.Contains("text   stamp: New best score!", debriefing);
		Assert.Contains("text   dbr_mission1_text:", debriefing);
		int score = number(debriefing, "dbr_scroreinfo_scoreCount"), tacos = number(debriefing, "dbr_scroreinfo_tacosCount");
		Assert.True(score > 0 && tacos > 0);
		string save = File.ReadAllText(Host.saveFile(dir));
		// The trailing comma pins the whole number, so a score of 12 cannot match a saved 123.
		Assert.Contains("\"topScore\":" + score + ",", save);
		Assert.Contains("\"tacosTotal\":" + tacos + ",", save);
	}

	[Fact]
	public void TheDebriefingRetriesOrGoesBackToTheMenu()
	{
		string toDebriefing = Host.START_RUN + "wait 14\n";
		string output = Host.play(Host.TO_INITIAL_PHASE + toDebriefing + "show\nclick retry\nwait 1\nshow\n" + toDebriefing + "show\nclick mainmenu\nwait 1\nshow\n");

		Assert.Contains("text   initial_mission1:", Host.shown(output, 2));
		// The menu's best score must equal the larger of the two runs' scores. The "\n" after it
		// rules out a longer number.
		int best = System.Math.Max(number(Host.shown(output, 1), "dbr_scroreinfo_scoreCount"), number(Host.shown(output, 3), "dbr_scroreinfo_scoreCount"));
		Assert.True(best > 0);
		string menu = Host.shown(output, 4);
		Assert.Contains("text   mm_bestscore: " + best + "\n", menu);
		Assert.Contains("sound  bgm_mp", menu);
	}

	[Fact]
	public void QuitReplacesCompletedMissionsAndSaves()
	{
		string dir = Host.newDataDir();
		string file = Host.saveFile(dir);
		Host.play("wait 4\n", "", dir);
		// Marks the second mission as done. Quitting must then swap that slot for mission 3 and
		// clear every status.
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"currMissionStatus\":[false,false,false]", "\"currMissionStatus\":[false,true,false]"));

		Host.play("wait 4\nquit\n", "", dir);

		string save = File.ReadAllText(file);
		Assert.Contains("\"currMissions\":[0,3,2]", save);
		Assert.Contains("\"currMissionStatus\":[false,false,false]", save);
	}
}
