// The host's part of the game: builds the scenes, starts at the intro like the player does, and feeds the
// game input from a command script, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the engine from the options, loads the intro, then runs one command per input line until
/// the input ends, a command returns false or the game quits; bad options or a missing script
/// return 2, and every other ending returns 0.
/// </summary>
public static class Program
{
	const string USAGE = "usage: Start [--online] [--cheats] [--hud none] [--seed N] [--data DIR] [--level NAME,...] [SCRIPT]";

	public static int Main(string[] p_args)
	{
		bool online = false, cheats = false, hud = true;
		// -1 means no seed was given; only a value of 0 or more reaches Engine.seed.
		int seed = -1;
		string data = Path.Combine(Directory.GetCurrentDirectory(), "savedata"), script = null;
		for(int i = 0; i < p_args.Length; i++)
		{
			string arg = p_args[i];
			if(arg == "--online") online = true;
			else if(arg == "--cheats") cheats = true;
			else if(arg == "--hud" && i + 1 < p_args.Length) hud = p_args[++i] != "none";
			else if(arg == "--seed" && i + 1 < p_args.Length && int.TryParse(p_args[++i], out seed) && seed >= 0) { }
			else if(arg == "--data" && i + 1 < p_args.Length) data = Path.GetFullPath(p_args[++i]);
			else if(arg == "--level" && i + 1 < p_args.Length) Scenes.level = p_args[++i].Split(',');
			else if(!arg.StartsWith("--") && script == null) script = arg;
			else { Console.Error.WriteLine(USAGE); return 2; }
		}

		if(script != null && !File.Exists(script)) { Console.Error.WriteLine("no such script: " + script); return 2; }

		Directory.CreateDirectory(data);
		Engine.persistentDataPath = data;
		Engine.online = online;
		if(seed >= 0) Engine.seed(seed);

		Scenes.register(cheats, hud);
		Engine.loadFirstScene("Intro");

		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while(!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			// Everything from the first '#' is a comment, so "wait 1 # menu" runs as "wait 1".
			// Lines left empty are neither echoed nor run.
			int hash = line.IndexOf('#');
			string cmd = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
			if(cmd.Length == 0) continue;
			Console.WriteLine("> " + cmd);
			if(!execute(cmd.Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
		}
		// Application.Quit has already told the scripts; otherwise the end of the script quits the app.
		if(!Engine.quitRequested) Engine.sendToAll("OnApplicationQuit", null);
		return 0;
	}

	static readonly Dictionary<string, Vector3> SWIPES = new Dictionary<string, Vector3>
	{
		{ "up", Vector3.up }, { "down", Vector3.down }, { "left", Vector3.left }, { "right", Vector3.right },
	};

	// Runs one command; false ends the program.
	static bool execute(string[] w)
	{
		// A missing argument becomes "". The wait, click, swipe and key commands reject it, focus
		// takes it as gained and pause takes it as off.
		string arg = w.Length > 1 ? w[1] : "";
		Vector3 center = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		switch(w[0])
		{
		case "wait":
			if(float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.run(seconds);
			else Console.WriteLine("error: wait needs a number of seconds");
			break;
		case "click":
			if(!Engine.click(arg, pressable)) Console.WriteLine("error: no active, interactable button named " + arg);
			break;
		case "tap":
			// A button that covers the screen takes the tap, as the UI would; otherwise the game sees it.
			if(Scenes.FULL_SCREEN_BUTTONS.Any(name => Engine.click(name, pressable))) { Engine.frame(); Engine.frame(); break; }
			Engine.pointerDown(center); Engine.frame();
			Engine.pointerUp(); Engine.frame();
			break;
		case "swipe":
			if(!SWIPES.TryGetValue(arg, out Vector3 d)) { Console.WriteLine("error: swipe up, down, left or right"); break; }
			Engine.pointerDown(center); Engine.frame();
			// Moves 200 pixels from the centre: on an 800 by 600 screen, up goes from (400, 300)
			// to (400, 500).
			Engine.pointerMove(center + d * 200); Engine.frame();
			Engine.pointerUp(); Engine.frame();
			break;
		case "key":
			if(arg != "escape") { Console.WriteLine("error: the only key is escape (the device's back key)"); break; }
			Engine.keyUp(KeyCode.Escape); Engine.frame();
			break;
		case "focus":
			Engine.sendToAll("OnApplicationFocus", arg != "lost");
			break;
		case "pause":
			Engine.sendToAll("OnApplicationPause", arg == "on");
			break;
		case "show":
			show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("error: unknown command " + w[0]);
			break;
		}
		// A command that makes the game quit also ends the loop here, so Main then skips sending
		// its own OnApplicationQuit.
		return !Engine.quitRequested;
	}

	static bool onScreen(Vector3 p_min, Vector3 p_max)
	{
		float halfW = Screen.width / 2f, halfH = Screen.height / 2f;
		// Treats the screen as centred on the origin, and a box counts if any part of it overlaps.
		// With a width of 800 (halfW 400), a box from x 390 to 450 is in view.
		return p_max.x >= -halfW && p_min.x <= halfW && p_max.y >= -halfH && p_min.y <= halfH;
	}

	static bool onScreen(GameObject p_go) { Vector3 p = p_go.transform.position; return onScreen(p, p); }

	// What a finger can press: an enabled, interactable button on screen (click, tap and show keep to it).
	static bool pressable(GameObject p_go)
	{
		Button button = p_go.GetComponent<Button>();
		return onScreen(p_go) && button != null && button.enabled && button.interactable;
	}

	// Prints what the screen shows: texts, buttons one can press, pictures and sprites in view, and sounds.
	static void show()
	{
		List<GameObject> live = Engine.allObjects.Where(go => go.activeInHierarchy).ToList();
		foreach(GameObject go in live.Where(onScreen))
		{
			Text text = go.GetComponent<Text>();
			if(text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				Console.WriteLine("  text   " + go.name + ": " + text.text + (text.color == Color.green ? " (green)" : ""));
			Image image = go.GetComponent<Image>();
			if(image != null && image.enabled && image.sprite != null)
				Console.WriteLine("  image  " + go.name + ": " + image.sprite.name + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
		}
		// Names keep the order of Engine.allObjects, and the line is left out when nothing can be
		// pressed.
		string buttons = string.Join(" ", live.Where(pressable).Select(go => go.name));
		if(buttons.Length > 0) Console.WriteLine("  press  " + buttons);
		foreach(GameObject go in live)
		{
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			// Sprites are tested by their bounds rather than their position, so a sprite that is
			// only partly in view still prints.
			if(sr == null || !sr.enabled || !onScreen(sr.bounds.min, sr.bounds.max)) continue;
			Animator anim = go.GetComponent<Animator>();
			string state = anim != null && anim.state.Length > 0 ? " [" + anim.state + "]" : "";
			Vector3 p = go.transform.position;
			// Coordinates are rounded to whole numbers, so (-400.4, -119.6) prints as (-400,
			// -120).
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  sprite {0} at ({1:0}, {2:0}){3}", go.name, p.x, p.y, state));
		}
		// Sounds get no screen test: any active object with a playing AudioSource is listed.
		string sounds = string.Join(" ", live.Where(go => go.GetComponent<AudioSource>() != null && go.GetComponent<AudioSource>().isPlaying).Select(go => go.name));
		if(sounds.Length > 0) Console.WriteLine("  sound  " + sounds);
	}
}
