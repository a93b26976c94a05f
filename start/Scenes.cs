// The scene builders: each makes the objects one scene of the game holds, with blank placeholder art and the
// inspector values the scripts read. World units are screen pixels (100 per metre, GameManager.meterPerSecond);
// the camera looks at (0, 0), so the 1280 x 720 screen spans x -640..640 and y -360..360. UI objects use the
// same centred coordinates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Gameplay.GameEnums;
using Assets.MainEnums;
using Assets.Utils.Audio;
using Assets.Utils.MissionEnums;
using static Build;

public static class Scenes
{
	const float GROUND_TOP = -200, RUNNER_X = -400, GRAVITY_SCALE = 3;
	// Layers (Unity's user layers start at 8); everything else is on the default layer.
	const int DEFAULT_LAYER = 0, GROUND_LAYER = 8, TUMBLEWEED_BASE_LAYER = 9;
	// A segment's guide starts at x 1920 and loads the next segment at -1901, so each segment is 3821 long;
	// its ground runs from the screen's left edge so that the next one joins where this one ends, and on for
	// a screen's width more, so that the screen has ground until the next one has loaded.
	const float SEGMENT_LEFT = -640, SEGMENT_LENGTH = 1920 + 1901;

	/// <summary>Buttons as large as the screen: a tap anywhere presses them.</summary>
	public static readonly string[] FULL_SCREEN_BUTTONS = { "outside" };

	static readonly string[] SEGMENTS = { "Segment1", "Segment2", "Segment3" };

	// Level pieces from x: t = row of tacos on the ground, u = row of tacos on a platform, o = still obstacle,
	// s = slowing gum, p = platform, j = trampoline; "xN" repeats a taco N times.
	static readonly string[] LAYOUTS =
	{
		"t700x5 o1300 t1600x4 p2050 u2000x3 o2600 j2950",
		"t750x3 s1150 t1450x5 o1900 p2400 u2350x3 j2800",
		"o900 t1150x4 j1600 p2000 u1950x3 s2450 t2650x3 o3000",
	};

	// Segments that each give one thing its chance, for trying it out (--level NAME,...): Run has only tacos,
	// so a run lasts until the distance spawns come; Course has a row of tacos (a full rush meter), a
	// trampoline before a platform (two wide), an obstacle and a sticky gum.
	static readonly Dictionary<string, string> TRIALS = new Dictionary<string, string>
	{
		{ "Run", "t700x5 t2000x5 t3000x5" },
		{ "Course", "t700x5 j1500 p1900 p2200 o3100 s3500" },
	};

	/// <summary>The level segments a run draws from (GameManager.segments); the usual three unless set.</summary>
	public static string[] level;

	static bool s_cheats, s_hud;

	public static void register(bool p_cheats, bool p_hud)
	{
		s_cheats = p_cheats;
		s_hud = p_hud;
		Engine.registerScene("Intro", intro);
		Engine.registerScene("Ads", ads);
		Engine.registerScene("Main", main);
		Engine.registerScene("Save", () => obj("SaveManager", null).AddComponent<SaveManager>());
		Engine.registerScene("Audio", audio);
		Engine.registerScene("Mission", mission);
		Engine.registerScene("HUD", hud);
		Engine.registerScene("TestGameUI", testGameUI);
		for(int i = 0; i < SEGMENTS.Length; i++)
		{
			string layout = LAYOUTS[i];
			Engine.registerScene(SEGMENTS[i], () => segment(layout));
		}
		foreach(var trial in TRIALS) Engine.registerScene(trial.Key, () => segment(trial.Value));
	}

	// ---- Intro and Ads

	static void intro()
	{
		GameObject go = obj("IntroScreen", null);
		GameObject logo = art(obj("IntroLogo", go.transform), 500, 250);
		add<IntroScreen>(go, ("m_secondsTilIntroHide", 3), ("m_fadeSpeed", 1f), ("m_introLogo", logo), ("m_flurryApiKey", "demo-flurry-key"));
	}

	static void ads()
	{
		add<AdsDemo>(obj("AdsDemo", null), ("m_unityAdsAppId", "demo-video-app"), ("m_admobBannerUnitId", "demo-banner-unit"),
			("m_admobInterstitialUnitId", "demo-interstitial-unit"));
	}

	// ---- Main: camera, managers, the runner, the bull, the spawners

	static void main()
	{
		// The runner's scripts find their feet trigger when the run is reset, so they come first.
		runner();
		bull();
		// The ground under the runner at the start; the level's segments bring the rest.
		startGround();
		obj("MainCamera", null, 0, 0, "MainCamera").AddComponent<Camera>();

		GameManager gm = obj("GameManager", null).AddComponent<GameManager>();
		gm.cheatOptions = s_cheats ? CheatOptions.CHEAT_USE : CheatOptions.CHEAT_NONE;
		gm.hudOption = s_hud ? HudOptions.HUD_USE : HudOptions.HUD_NONE;
		gm.adsOption = AdsOptions.ADS_USE;
		gm.m_scorePerMeter = 2;
		gm.adsInterstitialTimeout = 10;
		gm.tacoRushTier = 5;
		gm.segments = new List<string>(level ?? SEGMENTS);
		gm.minutesPausedAllowed = 2;
		gm.meterPerSecond = 100;

		InputManager input = obj("InputManager", null).AddComponent<InputManager>();
		input.gestureSwipeMaxTime = 0.5f;
		input.gestureSwipeMinDistance = 100;

		add<OnlineShopManager>(obj("OnlineShopManager", null), ("m_itemInfo", new OnlineShopManager.ItemHandler[0]));

		rollingSpawner();
		flyingManager();
		powerups();
	}

	static void runner()
	{
		// Pivots are centred: the runner's feet are on the ground's top.
		GameObject mc = art(obj("MainCharacter", null, RUNNER_X, GROUND_TOP + 80, "Player"), 80, 160, true);
		mc.AddComponent<Rigidbody2D>().gravityScale = GRAVITY_SCALE;
		box(mc, 80, 160, false);
		foreach(string fx in new[] { MainCharacter.AURA_EFFECT, MainCharacter.NORMAL_DASH_TRAIL, MainCharacter.MEGA_DASH_TRAIL, MainCharacter.RUSH_TRAIL })
			art(obj(fx, mc.transform), 120, 170, true);
		// The feet trigger reaches a little below the feet, so it touches the ground the runner stands on.
		GameObject feet = obj("BottomCollider", mc.transform, 0, -80);
		box(feet, 40, 20, true);
		feet.AddComponent<MainCharacterBottomCollider>();
		GameObject front = obj("FrontCollider", mc.transform, 36, 0);
		box(front, 8, 120, true);
		front.AddComponent<MainCharacterFrontCollider>();

		MainCharacter m = mc.AddComponent<MainCharacter>();
		m.runSpeedMin = 500;
		m.runSpeedAdditionalPerSecond = 10;
		m.runSpeedMax = 1000;
		m.jumpHeight = 260;
		m.jumpSpeed = 1000;
		m.jumpAcceleration = 50;
		m.jumpAccelerationTime = 0;
		m.jumpHangTime = 0;
		m.dropSpeed = 900;
		mc.AddComponent<MainCharacterAnimationController>();
		MainCharacterEffect e = mc.AddComponent<MainCharacterEffect>();
		e.rushSpeed = 1400;
		e.rushDuration = 2;
		e.recoverDuration = 2;
		e.slowSpeed = 250;
		e.slowDuration = 3;
		e.reviveDuration = 2;
		MainCharacterPower p = mc.AddComponent<MainCharacterPower>();
		p.normalDashSpeed = 1500;
		p.normalDashDistance = 150;
		p.megaDashSpeed = 2500;
		p.megaDashDistance = 400;
	}

	static void bull()
	{
		GameObject go = obj("RagingBull", null, -760, GROUND_TOP + 90);
		box(go, 220, 180, true);
		art(obj("BullSprite", go.transform), 220, 180, true);
		RagingBull b = go.AddComponent<RagingBull>();
		b.attackWaitTime = 3;
		// It attacks when the whole metres run are a multiple of the tier; the metres grow by the speed once a
		// second (5, 10.1, 15.3, ...), so the tier is a value they reach: 105 at the 18th second of a plain run.
		b.distanceTier = 105;
		b.moveSpeed = 300;
		b.collidedMoveSpeed = 700;
	}

	static void rollingSpawner()
	{
		// The first child is the template the copies are made from; it waits out of sight.
		GameObject go = obj("RollingObstaclesSpawner", null);
		GameObject template = obj("Obstacle_Rolling", go.transform, 4000, GROUND_TOP + 30);
		template.AddComponent<ObstacleRoll>().speed = 150;
		GameObject roll = art(obj("Tumbleweed", template.transform), 60, 60, true);
		box(roll, 60, 60, true);
		roll.AddComponent<Rigidbody2D>().gravityScale = GRAVITY_SCALE;
		roll.AddComponent<ObstacleRollCollider>();
		// A thin solid base lets the falling copy come to rest on the ground. Its layer meets the ground's alone,
		// so that the runner meets the tumbleweed only through its trigger, and is hit once.
		box(obj("TumbleweedBase", roll.transform, 0, -29), 60, 2, false).gameObject.layer = TUMBLEWEED_BASE_LAYER;
		Physics2D.IgnoreLayerCollision(TUMBLEWEED_BASE_LAYER, DEFAULT_LAYER);
		add<RollingObstaclesSpawner>(go, ("distanceTier", 60), ("count", 2), ("distanceGap", 10), ("spawnPerMinute", 0.25f), ("spawnPerMinutePercentage", 50));
	}

	static void flyingManager()
	{
		GameObject go = obj("FlyingObstacleManager", null);
		art(obj(FlyingObstacleManager.SPRITE_WARNING_NAME, go.transform, 560, 0), 80, 80, true);
		GameObject fly = art(obj(FlyingObstacleManager.SPRITE_OBSTACLE_FLY_NAME, go.transform, 740, 0), 100, 60, true);
		box(fly, 100, 60, true);
		fly.AddComponent<ObstacleFly>().moveSpeed = 900;
		FlyingObstacleManager f = go.AddComponent<FlyingObstacleManager>();
		f.distanceTierInterval = 40;
		f.speedOfObstacle = 900;
		f.warningTime = 3;
		f.homingDelayTime = 4;
		f.percentDistanceTiers = new List<int> { 0, 150, 400 };
		f.percentPerDistance = new List<int> { 0, 30, 60 };
	}

	static void powerups()
	{
		// The first pick-up of each kind is the template the spawner copies, at its height: one the runner reaches
		// by running into it. The templates hide themselves.
		GameObject go = obj("PowerupsSpawner", null);
		pickup<CollectibleBurrito>("Burrito", go.transform, new[] { 0, 200, 400, 800, 1600, 3200 }, new[] { 5, 6, 7, 8, 10, 12 });
		pickup<CollectibleBoard>("Board", go.transform, new[] { 0, 200, 400, 800, 1600, 3200 }, new[] { 5, 6, 7, 8, 10, 12 });
		pickup<CollectibleDoubleScore>("DoubleScore", go.transform, new[] { 0, 150, 300, 600, 1200, 2400 }, new[] { 8, 10, 12, 14, 16, 20 });
		add<PowerupsSpawner>(go, ("spawnPercentage", 30));
	}

	static void pickup<T>(string p_name, Transform p_parent, int[] p_costs, int[] p_durations) where T : Component
	{
		GameObject go = art(obj(p_name, p_parent, 0, GROUND_TOP + 100), 60, 60, true);
		box(go, 60, 60, true);
		add<T>(go, ("upgradeCosts", p_costs), ("durations", p_durations));
	}

	// ---- Save, Audio, Mission

	static void audio()
	{
		// One source per entry of the sound table, named after it.
		GameObject go = obj("AudioManager", null);
		AudioManager am = go.AddComponent<AudioManager>();
		am.BGMs = sources(go.transform, "BGM_");
		am.SFXs = sources(go.transform, "SFX_");
	}

	static AudioSource[] sources(Transform p_parent, string p_prefix)
	{
		return typeof(AudioConstants).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.Name.StartsWith(p_prefix)).OrderBy(f => (int)f.GetValue(null))
			.Select(f => obj(f.Name.ToLowerInvariant(), p_parent).AddComponent<AudioSource>()).ToArray();
	}

	// The missions in the order they are handed out: the save starts with the first three, and each one done
	// is replaced by the next unused one.
	static readonly (string text, ObjectiveActions action, ObjectiveTargets target, int value)[] MISSIONS =
	{
		("Collect 10 tacos", ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 10),
		("Score 100 points", ObjectiveActions.SCORE, ObjectiveTargets.SCORE_VALUE, 100),
		("Jump over 3 obstacles", ObjectiveActions.JUMP_OVER, ObjectiveTargets.OBSTACLE, 3),
		("Score 150 points in one run", ObjectiveActions.SINGLE_RUN, ObjectiveTargets.SCORE_VALUE, 150),
		("Do a taco rush", ObjectiveActions.PERFORM, ObjectiveTargets.LUCHA_RUSH, 1),
		("Dodge 2 hawks", ObjectiveActions.DODGE, ObjectiveTargets.HAWK, 2),
		("Outrun the raging bull", ObjectiveActions.OUTRUN, ObjectiveTargets.RAGING_BULL, 1),
		("Jump over a sticky gum", ObjectiveActions.JUMP_OVER, ObjectiveTargets.STICKY_GUM, 1),
		("Jump over 2 tumbleweeds", ObjectiveActions.JUMP_OVER, ObjectiveTargets.TUMBLE_WEED, 2),
		("Score 300 points without jumping", ObjectiveActions.WITHOUT_JUMPING, ObjectiveTargets.SCORE_VALUE, 300),
		("Score 500 points without a power-up", ObjectiveActions.WITHOUT_POWER, ObjectiveTargets.SCORE_VALUE, 500),
		("Use an energy drink", ObjectiveActions.USE, ObjectiveTargets.ENERGY_DRINK, 1),
		("Destroy 5 obstacles", ObjectiveActions.DESTROY_OBSTACLES, ObjectiveTargets.OBSTACLE, 5),
		("Spend 500 tacos", ObjectiveActions.SPEND, ObjectiveTargets.TACOS, 500),
		("Use a normal dash", ObjectiveActions.USE, ObjectiveTargets.POWER_NORMAL_DASH, 1),
		("Upgrade a power-up to level 2", ObjectiveActions.LEVEL, ObjectiveTargets.POWERUP, 2),
		("Destroy 3 obstacles with the burrito", ObjectiveActions.DESTROY_OBSTACLES, ObjectiveTargets.POWER_BURRITO, 3),
		("Destroy 3 obstacles on the board", ObjectiveActions.DESTROY_OBSTACLES, ObjectiveTargets.POWER_HOMBREBOARD, 3),
		("Use a mega dash", ObjectiveActions.USE, ObjectiveTargets.POWER_MEGA_DASH, 1),
		("Use the plus five", ObjectiveActions.USE, ObjectiveTargets.POWER_PLUS_FIVE, 1),
		("Collect 100 tacos", ObjectiveActions.COLLECT, ObjectiveTargets.TACOS, 100),
		("Score 5000 points", ObjectiveActions.SCORE, ObjectiveTargets.SCORE_VALUE, 5000),
	};

	static void mission()
	{
		MissionsManager mm = obj("MissionsManager", null).AddComponent<MissionsManager>();
		mm.objectiveDescriptions = MISSIONS.Select(m => m.text).ToArray();
		mm.objectiveActions = MISSIONS.Select(m => m.action).ToArray();
		mm.objectiveTargets = MISSIONS.Select(m => m.target).ToArray();
		mm.objectiveTargetValues = MISSIONS.Select(m => m.value).ToArray();

		// The "mission complete" banner drops in from above the screen, waits, and goes back up.
		GameObject canvas = obj("MissionCanvas", null);
		canvas.AddComponent<Canvas>();
		GameObject pop = obj("MissionPopUp", canvas.transform, 0, 420);
		Text label = text("mission_popup_text", pop.transform, 0, 0);
		add<MissionPopUpBehavior>(pop, ("m_modifierLabel", label), ("m_modifierTxt", "Mission complete!"), ("m_maxRise", 420f),
			("m_maxDip", 250f), ("m_stallTime", 2f), ("m_speed", 600f), ("m_missionPopUp", pop));
	}

	// ---- HUD: every screen under one canvas, next to the UIManager whose handlers the buttons call

	static readonly string[] HELP_PAGES =
	{
		"Tap to jump over obstacles and onto platforms. Trampolines bounce you up high.",
		"Collect tacos to fill the rush meter, then swipe right to rush through obstacles and leave the bull behind.",
		"Swipe down to drop from a platform. Pick up power-ups, and complete missions to raise your score multiplier.",
	};

	static readonly string[] OK_TEXTS =
	{
		"You do not have enough tacos.", "You do not have enough energy drinks.", "The transaction failed.",
		"The transaction was cancelled.", "Thank you for your purchase!", "No network connection.", "",
	};

	static void hud()
	{
		obj("HudCamera", null, 0, 0, "MainCamera").AddComponent<Camera>();
		obj("EventSystem", null).AddComponent<EventSystem>();
		GameObject canvasGo = obj("Canvas", null);
		canvasGo.AddComponent<Canvas>();
		Transform c = canvasGo.transform;
		UIManager ui = obj("UIManager", c).AddComponent<UIManager>();

		// Main menu: the top buttons slide up and the play button down when play is pressed.
		GameObject mm = obj("MainMenu", c);
		GameObject top = obj("TopElements", mm.transform, 0, 220);
		Button mission = button("mission", top.transform, -250, 0, () => ui.MainMenuUIEvents("mission"));
		Button settings = button("settings", top.transform, 0, 0, () => ui.MainMenuUIEvents("settings"));
		Button shop = button("shop", top.transform, 250, 0, () => ui.MainMenuUIEvents("shop"));
		Button play = button("play", mm.transform, 0, -180, () => ui.MainMenuUIEvents("play"));
		GameObject best = obj("BestScore", mm.transform, 0, 60);
		text("mm_bestscore", best.transform, 0, 0);
		add<MainMenuUI>(mm, ("m_elementsToGoUp", top), ("m_playButton", play.gameObject), ("m_score", best), ("m_speed", 1200f),
			("m_uiMovementBorder", 700f), ("m_mmButtons", new[] { play, mission, settings, shop }));

		GameObject help = obj("HelpScreen", c);
		Image picture = image("tutorial_illustration", help.transform, 0, 80);
		Text page = text("tutorial_text", help.transform, 0, -100);
		add<HelpUI>(help, ("m_tutorialText", page), ("m_tutorialIllustration", picture),
			("m_prevButton", button("prev", help.transform, -350, -260, () => ui.HelpUIEvents("prev"))),
			("m_nextButton", button("next", help.transform, 350, -260, () => ui.HelpUIEvents("next"))),
			("m_closeButton", button("close", help.transform, 0, -260, () => ui.HelpUIEvents("close"))),
			("m_tutorialImages", new[] { sprite("help_jump"), sprite("help_rush"), sprite("help_drop") }), ("m_tutorialString", HELP_PAGES));

		// Start of a run: the panel drops in from above; a tap outside its buttons (a button as large as the
		// screen) or a power bought starts running.
		GameObject ip = obj("InitialPhase", c, 0, 720);
		button("outside", ip.transform, 0, 0, () => ui.InitialPhaseUIEvents("outside"));
		text("text_tacos", obj("GameObject", ip.transform, -500, 250).transform, 0, 0);
		Text[] ipMissions = texts("initial_mission", ip.transform, 0, 170, 50, 3);
		add<InitialPhaseUI>(ip, ("m_secondsTilInitPhaseHide", 6f), ("m_hideSpeed", 1500f), ("m_uiMovementBorder", 720f), ("m_missions", ipMissions),
			("m_retryDelayTime", 0.5f),
			("m_normalDashBtn", button("normal", ip.transform, -300, -150, () => ui.InitialPhaseUIEvents("normal"))),
			("m_megaDashBtn", button("mega", ip.transform, 0, -150, () => ui.InitialPhaseUIEvents("mega"))),
			("m_plusFiveBtn", button("plusfive", ip.transform, 300, -150, () => ui.InitialPhaseUIEvents("plusfive"))));

		actionPhase(c, ui);

		GameObject cp = obj("ContinuePopup", c);
		button(ContinueUI.CHILD_WATCH_VIDEO_ADS_BUTTON, cp.transform, -180, -100, () => ui.continuePopUpUIEvents("ad"));
		button("drink", cp.transform, 180, -100, () => ui.continuePopUpUIEvents("drink"));
		add<ContinueUI>(cp, ("m_countdownText", text("continue_countdown", cp.transform, 0, 150)),
			("m_energyDrinkCountText", text("continue_drinks", cp.transform, 180, 20)), ("m_drinkCostText", text("continue_cost", cp.transform, 180, -30)));

		image("ReviveImageUI", c, 0, 0, "revive").gameObject.AddComponent<ReviveImageUI>().displayDuration = 1;

		GameObject rp = obj("ResumePhase", c);
		add<ResumeCountdown>(rp, ("countDownSeconds", 3), ("m_countdownDisplay", image("countdown", rp.transform).gameObject), ("m_countdownFrom", 3f),
			("m_countdownSprite", new[] { sprite("countdown_1"), sprite("countdown_2"), sprite("countdown_3") }));

		debriefing(c, ui);
		shopScreen(c, ui);

		GameObject ms = obj("MissionScreen", c);
		button("missions_back", ms.transform, -560, 300, () => ui.backButton());
		add<MissionScreenUI>(ms, ("m_missions", texts("missions_mission", ms.transform, 0, 150, 70, 3)));

		GameObject st = obj("SettingsScreen", c);
		GameObject stBg = obj("SettingsScreenBackground", st.transform);
		image("off_bgm", stBg.transform, -300, 150, "bgm_off");
		image("off_sfx", stBg.transform, -100, 150, "sfx_off");
		string[] setting = { "bgm", "sfx", "help", "eula", "credits", "inquiry" };
		for(int i = 0; i < setting.Length; i++)
		{
			string s = setting[i];
			button(s, st.transform, -300 + 200 * (i % 4), 150 - 150 * (i / 4), () => ui.SettingsUIEvents(s));
		}
		button("settings_back", st.transform, -560, 300, () => ui.SettingsUIEvents("back"));
		st.AddComponent<SettingsUI>();

		GameObject cr = obj("CreditsScreen", c);
		button("credits_back", cr.transform, -560, 300, () => ui.CreditsScreenUIEvents("back"));
		cr.AddComponent<CreditsScreenUI>();

		GameObject ps = obj("PauseScreen", c);
		button("home", ps.transform, -250, -200, () => ui.pausePopUpUI("home"));
		button("replay", ps.transform, 0, -200, () => ui.pausePopUpUI("replay"));
		button("resume", ps.transform, 250, -200, () => ui.pausePopUpUI("resume"));
		Image[] checks = images("pause_check", ps.transform, -450, 150, 70, 3);
		foreach(Image check in checks) check.sprite = sprite("check");
		add<PauseUI>(ps, ("m_missions", texts("pause_mission", ps.transform, 0, 150, 70, 3)), ("m_missionCheck", checks));

		GameObject ok = obj("OkOnlyPopup", c);
		button("ok", ok.transform, 0, -80, () => ui.okConfirmationPopUp());
		add<OkPopUpUI>(ok, ("m_promptText", text("ok_text", ok.transform, 0, 50)), ("m_promptString", OK_TEXTS));

		GameObject yn = obj("yesnopopup", c);
		button("confirm", yn.transform, -150, -80, () => ui.yesNoConfirmationPopUp("confirm"));
		button("cancel", yn.transform, 150, -80, () => ui.yesNoConfirmationPopUp("cancel"));
		add<YesNoPopUpUI>(yn, ("m_promptText", text("yesno_text", yn.transform, 0, 50)), ("m_promptString", YESNO_TEXTS));
	}

	static readonly string[] YESNO_TEXTS = { "Restart this run?", "Buy this item?", "Leave this run for the main menu?", "Quit the game?" };

	static void actionPhase(Transform c, UIManager ui)
	{
		GameObject ap = obj("ActionPhase", c);
		Text tacos = text("action_tacos", ap.transform, -560, 320);
		Text score = text("action_score", ap.transform, 0, 320);
		button("pause", ap.transform, 590, 310, () => ui.PauseButton());
		GameObject modifier = obj(ActionPhaseUI.CHILD_SCORE_MODIFIER, ap.transform, 420, 320);
		GameObject multiplier = text(ActionPhaseUI.SCORE_MODIFIER_CHILD_MULTIPLIER_TEXT, modifier.transform, 0, 0).gameObject;
		GameObject plusFive = image("plusFiveIcon", ap.transform, 420, 320, "plus_five").gameObject;

		GameObject pu = obj("PowerUp", ap.transform, -380, 250);
		add<PowerUpBehavior>(pu, ("m_powerUpConsumedMask", image("powerup_mask", pu.transform, 0, 0, "powerup_timer")), ("m_burritoIcon", image("burrito_icon", pu.transform, 0, 0, "burrito").gameObject),
			("m_hombreBoardIcon", image("board_icon", pu.transform, 0, 0, "board").gameObject), ("m_doubleScoreIcon", image("doublescore_icon", pu.transform, 0, 0, "double_score").gameObject),
			("m_plusFiveIcon", plusFive), ("m_multiplierIcon", multiplier), ("m_modifierBox", modifier));

		GameObject rm = obj("RushMeter", ap.transform, -540, 250);
		Image fill = image("rush_fill", rm.transform, 40, 0, "rush_bar");
		fill.fillAmount = 0;
		GameObject fire = image("rush_fire", rm.transform, 0, 0, "rush_fire").gameObject;
		fire.AddComponent<Animator>();
		add<RushMeterBehavior>(rm, ("rushMeterFill", fill), ("m_luchaHeadIcon", image("rush_head", rm.transform).gameObject), ("m_fireAnimation", fire),
			("m_luchaHeadInactiveIcon", sprite("rush_head_idle")), ("m_luchaHeadActiveIcon", sprite("rush_head_ready")));

		add<ActionPhaseUI>(ap, ("m_tacoCounter", tacos), ("m_playerScore", score), ("m_modifierGroup", modifier), ("m_plusFiveIcon", plusFive),
			("m_multiplierIcon", multiplier), ("m_plusFiveSpeed", 100f), ("m_plusFivePeak", 350f));
	}

	static void debriefing(Transform c, UIManager ui)
	{
		GameObject db = obj("DebriefingScreen", c);
		GameObject score = obj("score", db.transform, 0, 220);
		text("dbr_scroreinfo_scoreCount", score.transform, -150, 0);
		text("dbr_scroreinfo_tacosCount", score.transform, 150, 0);
		text("stamp", score.transform, 0, 60, "New best score!");
		// Each mission line slides out when done, and the next mission slides in.
		var missions = new Text[3];
		var checks = new Image[3];
		var transitions = new MissionTransition[3];
		for(int i = 0; i < 3; i++)
		{
			GameObject line = obj("dbr_mission" + (i + 1), db.transform, 0, 80 - 80 * i);
			missions[i] = text("dbr_mission" + (i + 1) + "_text", line.transform, 0, 0);
			checks[i] = image("dbr_mission" + (i + 1) + "_check", line.transform, -450, 0);
			checks[i].fillAmount = 0;
			transitions[i] = add<MissionTransition>(line, ("m_transitionSpeed", 2500f), ("m_transitionBoundLeft", -1000f), ("m_transitionBoundRight", 1000f));
		}
		button("retry", db.transform, -250, -260, () => ui.DebriefingScreenUIEvents("retry"));
		button("mainmenu", db.transform, 0, -260, () => ui.DebriefingScreenUIEvents("mainmenu"));
		button("debrief_shop", db.transform, 250, -260, () => ui.DebriefingScreenUIEvents("shop"));
		add<DebriefingScreenUI>(db, ("m_missions", missions), ("m_missionCheckBoxes", checks), ("m_missionTransitions", transitions));
	}

	static void shopScreen(Transform c, UIManager ui)
	{
		GameObject sh = obj("ShopScreen", c);
		Action<string> handler = ui.ShopScreenUIEvents;
		button("shop_back", sh.transform, -560, 300, () => handler("back"));
		Button energy = button("energy", sh.transform, -150, 220, () => handler("energy"));
		energy.gameObject.AddComponent<Canvas>();
		Button powerUp = button("powerUp", sh.transform, 150, 220, () => handler("powerUp"));

		// Energy drink packs, bought from the store at its prices.
		GameObject et = obj("EnergyTab", sh.transform);
		string[] packs = { "buySixPack", "buyDozen", "buyCase" };
		var prices = new Text[3];
		for(int i = 0; i < 3; i++)
		{
			string pack = packs[i];
			button(pack, et.transform, -350 + 350 * i, 0, () => handler(pack));
			prices[i] = text(pack.Substring(3).ToLowerInvariant() + "_price", et.transform, -350 + 350 * i, -70);
		}

		// Power-up upgrades, bought with tacos.
		GameObject pt = obj(ShopScreenUI.CHILD_POWER_TAB, sh.transform);
		ShopScreenUI s = add<ShopScreenUI>(sh, ("m_shop_energyTab", et), ("m_shop_powerUpTab", pt), ("m_shop_energyBtn", energy), ("m_shop_powerUpBtn", powerUp),
			("m_energyCounterText", text("shop_drinks", sh.transform, 350, 300)), ("m_tacoCounterText", text("shop_tacos", sh.transform, 520, 300)),
			("m_maxIndicator", new Image[0]));
		s.m_sixPackPriceText = prices[0];
		s.m_dozenPriceText = prices[1];
		s.m_casePriceText = prices[2];
		s.tacosText = text("power_tacos", pt.transform, 0, 150);
		var up = new (string group, string desc, string buy)[]
		{
			(ShopScreenUI.CHILD_POW_TAB_BURRITO, ShopScreenUI.CHILD_BURRITO_DESC_TEXT, "buyBurrito"),
			(ShopScreenUI.CHILD_POW_TAB_SEGWAY, ShopScreenUI.CHILD_SEGWAY_DESC_TEXT, "buySegway"),
			(ShopScreenUI.CHILD_POW_TAB_DSCORE, ShopScreenUI.CHILD_DSCORE_DESC_TEXT, "buyDoubleScore"),
		};
		var parts = new List<(Image max, Button buy, Text price, Image gauge)>();
		for(int i = 0; i < up.Length; i++)
		{
			string buy = up[i].buy, name = up[i].group.ToLowerInvariant();
			Transform g = obj(up[i].group, pt.transform, 0, 60 - 110 * i).transform;
			text(up[i].desc, g, -200, 0);
			Image gauge = image(name + "_gauge", g, 250, 0, "gauge");
			gauge.fillAmount = 0;
			// The price is written on the buy button, and hides with it at the max level.
			Button b = button(buy, g, 450, 0, () => handler(buy));
			parts.Add((image(name + "_max", g, 450, 0, "max"), b, text(name + "_price", b.transform, 0, -40), gauge));
		}
		(s.burritoMaxImage, s.burritoBuyButton, s.burritoPriceText, s.burritoGaugeImage) = parts[0];
		(s.boardMaxImage, s.boardBuyButton, s.boardPriceText, s.boardGaugeImage) = parts[1];
		(s.doubleScoreMaxImage, s.doubleScoreBuyButton, s.doubleScorePriceText, s.doubleScoreGaugeImage) = parts[2];

		// The testers' buttons, in builds with cheats.
		if(s_cheats)
		{
			button("addTacos", sh.transform, 350, 240, () => ui.doCheat("addTacos"));
			button("addEnergyDrink", sh.transform, 520, 240, () => ui.doCheat("addEnergyDrink"));
		}
	}

	// ---- TestGameUI: the plain in-game readout used instead of the HUD

	static void testGameUI()
	{
		GameObject canvas = obj("Canvas", null);
		canvas.AddComponent<Canvas>();
		GameObject go = obj("GameScreenUI", canvas.transform);
		text(Assets.Utils.GameScreenUIConstants.GameScreenUIConstants.NAME_UI_TEXT_DISTANCE_RAN, go.transform, -500, 320);
		text(Assets.Utils.GameScreenUIConstants.GameScreenUIConstants.NAME_UI_TEXT_TACOS_ACQUIRED, go.transform, -250, 320);
		text(Assets.Utils.GameScreenUIConstants.GameScreenUIConstants.NAME_UI_TEXT_TACORUSH, go.transform, 0, 320);
		text(Assets.Utils.GameScreenUIConstants.GameScreenUIConstants.NAME_UI_TEXT_SCORE, go.transform, 250, 320);
		go.AddComponent<GameScreenUIManager>();
		// The power-up icons: the runner's power code shows and clears them in every mode.
		GameObject pu = obj("PowerUp", go.transform, -380, 250);
		add<PowerUpBehavior>(pu, ("m_powerUpConsumedMask", image("powerup_mask", pu.transform)), ("m_burritoIcon", image("burrito_icon", pu.transform).gameObject),
			("m_hombreBoardIcon", image("board_icon", pu.transform).gameObject), ("m_doubleScoreIcon", image("doublescore_icon", pu.transform).gameObject),
			("m_multiplierIcon", text("multiplier", go.transform, 500, 320).gameObject));
	}

	// ---- Level segments

	// The ground scrolls with the level like a long platform.
	static void ground(float p_left, float p_length)
	{
		GameObject go = art(obj("Ground", null, p_left + p_length / 2, GROUND_TOP - 50, "Ground"), p_length, 100);
		go.layer = GROUND_LAYER;
		box(go, p_length, 100, false);
		go.AddComponent<PlatformNormal>();
	}

	static void startGround() { ground(SEGMENT_LEFT - 100, 1480); }

	static void segment(string p_layout)
	{
		ground(SEGMENT_LEFT, SEGMENT_LENGTH + 1280);

		foreach(string piece in p_layout.Split(' '))
		{
			string[] xn = piece.Substring(1).Split('x');
			float x = float.Parse(xn[0]);
			int n = xn.Length > 1 ? int.Parse(xn[1]) : 1;
			switch(piece[0])
			{
			case 't': for(int i = 0; i < n; i++) taco(x + 60 * i, GROUND_TOP + 40); break;
			case 'u': for(int i = 0; i < n; i++) taco(x + 60 * i, GROUND_TOP + 240); break;
			case 'o':
				GameObject still = art(obj("ObstacleStill", null, x, GROUND_TOP + 45, "Obstacle_Still"), 80, 90, true);
				box(still, 80, 90, true);
				still.AddComponent<ObstacleStill>();
				// A thin solid top carries a runner who lands on it.
				box(obj("ObstacleTop", still.transform, 0, 44), 80, 2, false);
				break;
			case 's':
				// A splat whose art is wider than its sticky middle (the collider): a jump-over counts within one
				// art width of its origin (ObstacleSlow), and the top of a jump over it is 330 above that origin.
				GameObject gum = art(obj("ObstacleSlow", null, x, GROUND_TOP + 10), 360, 20, true);
				box(gum, 100, 20, true);
				gum.AddComponent<ObstacleSlow>().slowObstacleType = SlowObstacleTypes.SOT_GUM;
				break;
			case 'p':
				// Its top is 200 above the ground, above the runner's head: reached by jumping.
				GameObject platform = art(obj("PlatformNormal", null, x, GROUND_TOP + 185, "Platform"), 300, 30);
				box(platform, 300, 30, false);
				platform.AddComponent<PlatformNormal>();
				break;
			case 'j':
				GameObject trampoline = art(obj("PlatformSpecial", null, x, GROUND_TOP + 10), 120, 20, true);
				box(trampoline, 120, 20, true);
				trampoline.AddComponent<PlatformSpecial>().jumpHeight = 420;
				break;
			}
		}
		obj("SegmentGuide", null, 1920, 0).AddComponent<SegmentGuide>();
	}

	static void taco(float p_x, float p_y)
	{
		GameObject go = art(obj("Taco", null, p_x, p_y), 40, 40, true);
		box(go, 40, 40, true);
		go.AddComponent<CollectibleTaco>();
	}
}
