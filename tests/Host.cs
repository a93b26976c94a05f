using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Plays the game through the start program, as a player would: a command script on its input, the
/// game's output back. Each play gets its own save folder unless one is given.
/// </summary>
public static class Host
{
	public static string newDataDir()
	{
		return Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
	}

	public static string saveFile(string p_dir)
	{
		return Path.Combine(p_dir, SaveManager.SAVE_FILE_NAME + SaveManager.SAVE_EXT_NAME);
	}

	/// <summary>A new save folder holding that save file.</summary>
	public static string withSave(string p_json)
	{
		string dir = newDataDir();
		Directory.CreateDirectory(dir);
		File.WriteAllText(saveFile(dir), p_json);
		return dir;
	}

	public static string play(string p_script, string p_options = "", string p_dataDir = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\" --data \"" + (p_dataDir ?? newDataDir()) + "\" " + p_options)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(p_script);
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
			Assert.DoesNotContain("Exception", output);
			return output;
		}
	}

	/// <summary>What follows the n-th (1-based) `show` in the output, up to the next command.</summary>
	public static string shown(string p_output, int p_n)
	{
		int at = -1;
		for (int i = 0; i < p_n; i++)
		{
			at = p_output.IndexOf("> show\n", at + 1, StringComparison.Ordinal);
			Assert.True(at >= 0, "fewer than " + p_n + " shows");
		}
		int end = p_output.IndexOf("\n> ", at + 7, StringComparison.Ordinal);
		return end < 0 ? p_output.Substring(at) : p_output.Substring(at, end - at);
	}

	/// <summary>The first launch up to the initial phase of the first run, through the tutorial.</summary>
	public const string TO_INITIAL_PHASE = "wait 4\nclick play\nclick next\nclick next\nclick close\nwait 1\n";

	/// <summary>From the initial phase into the action phase of a run.</summary>
	public const string START_RUN = "tap\nwait 1\n";
}
