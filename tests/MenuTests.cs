/*
 * Drives the menus, settings, shop, back key, cheats, readouts without the HUD, ads and analytics
 * through command scripts played with Host.play. It reads numbered show listings and the logged
 * service lines in the output. Most tests start at the main menu after four seconds, some from a
 * save made by saved() or from a data folder reused so a second launch reads what the first wrote.
 * Two tests call the game directly. One steps the engine through a retry that waits for an
 * interstitial. The other drives AdsManager through each ad provider and collects callback names
 * in order to check which events fire and when.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Tools.Advertisement;
using Tools.Utils;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus, shop, settings, back key, cheats, test HUD, ads, analytics and billing, played from the start
/// (issue: menus and services); the ad providers called through AdsManager on the stand-ins.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Four seconds gets past the intro's three and onto the main menu.
	/// </summary>
	const string MENU = "wait 4\n";

	/// <summary>A save folder holding that save, for a player who has seen the tutorial.</summary>
	static string saved(string p_fields)
	{
		// p_fields is pasted into the object after hasShownTutorial, so "\"tacosTotal\":1000"
		// gives {"hasShownTutorial":true,"tacosTotal":1000}. It must hold one or more JSON members
		// with no comma at either end.
		return Host.withSave("{\"hasShownTutorial\":true," + p_fields + "}");
	}

	[Fact]
	public void MissionsListTheirProgressAndBackReturns()
	{
		// Progress [4,30,1] must print against each mission's goal: 4/10 tacos, 30/100 points and
		// 1/3 obstacles.
		string output = Host.play(MENU + "click mission\nshow\nclick missions_back\nshow\n", "", saved("\"currMissionProgress\":[4,30,1]"));

		string missions = Host.shown(output, 1);
		Assert.Contains("text   missions_mission1: Collect 10 tacos (4/10)", missions);
		Assert.Contains("text   missions_mission2: Score 100 points (30/100)", missions);
		Assert.Contains("text   missions_mission3: Jump over 3 obstacles (1/3)", missions);
		Assert.Contains("SubEvent : \"ScreenEnter\", ScreenName : \"Missions\"", output);
		string menu = Host.shown(output, 2);
		Assert.DoesNotContain("missions_mission", menu);
		Assert.Contains("press  mission settings shop play\n", menu);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundsSavedAndOpenTheirPages()
	{
		string dir = Host.newDataDir();
		// Turns music and sounds off, then opens help, credits, the EULA and the inquiry mail in
		// turn. The last two only log OpenURL lines.
		string output = Host.play(MENU + "click settings\nshow\nclick bgm\nclick sfx\nshow\nclick help\nshow\nclick close\nclick credits\nshow\n"
			+ "click credits_back\nclick eula\nclick inquiry\nclick settings_back\nshow\n", "", dir);

		Assert.Contains("sound  bgm_mp", Host.shown(output, 1));
		Assert.DoesNotContain("off_bgm", Host.shown(output, 1));
		string off = Host.shown(output, 2);
		Assert.Contains("image  off_bgm: bgm_off", off);
		Assert.Contains("image  off_sfx: sfx_off", off);
		// With both switched off, no sound line prints at all.
		Assert.DoesNotContain("  sound  ", off);
		Assert.Contains("text   tutorial_text: Tap to jump", Host.shown(output, 3));
		Assert.Contains(" credits_back", Host.shown(output, 4));
		Assert.Contains("OpenURL: http://gamestudio.example/eula.html", output);
		Assert.Contains("OpenURL: mailto:support@gamestudio.example", output);
		Assert.Contains("press  mission settings shop play\n", Host.shown(output, 5));

		// After a restart the music stays off until switched on again.
		string again = Host.play(MENU + "show\nclick settings\nclick bgm\nshow\n", "", dir);
		Assert.DoesNotContain("  sound  ", Host.shown(again, 1));
		string on = Host.shown(again, 2);
		Assert.Contains("sound  bgm_mp", on);
		Assert.DoesNotContain("off_bgm", on);
		Assert.Contains("image  off_sfx: sfx_off", on);
	}

	[Fact]
	public void ShopUpgradesCostTacosUpToTheMaxLevel()
	{
		// The first burrito at 200 leaves 6150. The next four burrito levels plus a double score
		// at 150 must then spend exactly the remaining 6150, leaving 0, so the segway buy fails
		// for lack of tacos.
		string dir = saved("\"tacosTotal\":6350,\"currMissions\":[13,15,0]");
		string output = Host.play(MENU + "click shop\nclick powerUp\nwait 0.1\nshow\nclick buyBurrito\nwait 0.1\nshow\n"
			+ "click buyBurrito\nclick buyBurrito\nclick buyBurrito\nclick buyBurrito\nclick buyDoubleScore\nwait 0.1\nshow\n"
			+ "click buySegway\nshow\nclick ok\nclick shop_back\nclick mission\nshow\n", "", dir);

		string first = Host.shown(output, 1);
		Assert.Contains("press  mission settings shop play shop_back energy buyBurrito buySegway buyDoubleScore\n", first);
		Assert.Contains("description_burrito: Gains an aura, making the character invulnerable to any kinds of obstacles. Lasts 5 seconds.", first);
		Assert.Contains("image  burrito_gauge: gauge fill 0\n", first);
		Assert.Contains("text   burrito_price: 200", first);
		Assert.Contains("Increases speed by 100% and attracts nearby tacos. Lasts 5 seconds.\n  image  segway_gauge: gauge fill 0\n  text   segway_price: 200", first);
		Assert.Contains("Score value is doubled for 8 seconds, can be upgraded to increase duration.\n  image  doublescore_gauge: gauge fill 0\n  text   doublescore_price: 150", first);
		string bought = Host.shown(output, 2);
		Assert.Contains("Lasts 6 seconds.", bought);
		Assert.Contains("image  burrito_gauge: gauge fill 0.18", bought);
		Assert.Contains("text   burrito_price: 400", bought);
		Assert.Contains("text   shop_tacos: 6150", bought);
		Assert.Contains("SubEvent : \"Purchase\", PurchaseType : \"Ingame\", BoughtItem : \"Burrito1\"", output);
		Assert.Contains("TacosBefore : \"6350\", TacosAfter : \"6150\"", output);
		// At the max level the buy button and its price are gone; the double score costs its own price.
		string max = Host.shown(output, 3);
		Assert.Contains("image  burrito_max: max", max);
		Assert.DoesNotContain("burrito_price", max);
		Assert.DoesNotContain("buyBurrito", max);
		Assert.Contains("image  doublescore_gauge: gauge fill 0.18", max);
		Assert.Contains("text   doublescore_price: 300", max);
		Assert.Contains("text   shop_tacos: 0", max);
		Assert.Contains("text   ok_text: You do not have enough tacos.", Host.shown(output, 4));
		string missions = Host.shown(output, 5);
		// The spend mission counts all 6350 spent against its goal of 500. The upgrade mission
		// counts the burrito's level 5 against its goal of 2, so both run past their goals.
		Assert.Contains("Spend 500 tacos (6350/500)", missions);
		Assert.Contains("Upgrade a power-up to level 2 (5/2)", missions);
		string save = File.ReadAllText(Host.saveFile(dir));
		Assert.Contains("\"tacosTotal\":0,", save);
		Assert.Contains("\"burritoUpgradeLevel\":5,\"boardUpgradeLevel\":0,\"doubleScoreUpgradeLevel\":1,", save);
	}

	[Fact]
	public void ShopFromTheDebriefingGoesBackThereAndNeedsTheNetworkForDrinks()
	{
		// A run from the first phase reaches the debriefing within 16 s. Buying drinks offline
		// must then fail with the network message, and shop_back must return to the debriefing.
		string output = Host.play(Host.TO_INITIAL_PHASE + Host.START_RUN + "wait 16\nclick debrief_shop\nwait 0.1\nshow\nclick buySixPack\nshow\nclick ok\nclick shop_back\nshow\n");

		string shop = Host.shown(output, 1);
		Assert.Contains("text   dbr_scroreinfo_scoreCount:", shop);
		Assert.Contains("press  retry mainmenu debrief_shop shop_back powerUp buySixPack buyDozen buyCase\n", shop);
		Assert.Contains("SubEvent : \"ShopEntry\", ScreenName : \"Debriefing\"", output);
		Assert.Contains("text   ok_text: No network connection.", Host.shown(output, 2));
		Assert.Contains("press  retry mainmenu debrief_shop\n", Host.shown(output, 3));
		// Only the output after the shop_back echo is searched, so this ScreenEnter must come from
		// going back rather than from the first arrival.
		Assert.Contains("SubEvent : \"ScreenEnter\", ScreenName : \"Debriefing\"", output.Substring(output.IndexOf("> click shop_back")));
	}

	[Fact]
	public void DrinkPacksOnlineShowTheStorePricesAndAnUnpaidPurchaseIsCancelled()
	{
		// With --online the store answers with prices. Clicking buyDozen logs purchase item 2,
		// which the store cancels, so the drink count stays at 1 and no Purchase event is logged.
		string output = Host.play(MENU + "click shop\nwait 0.1\nshow\nclick buyDozen\nwait 0.1\nshow\n", "--online");

		string shop = Host.shown(output, 1);
		Assert.Contains("text   sixpack_price: $0.99\n  text   dozen_price: $1.99\n  text   case_price: $3.99", shop);
		Assert.Contains("text   shop_drinks: 1", shop);
		Assert.Contains("Billing purchaseItem 2: cancelled", output);
		string cancelled = Host.shown(output, 2);
		Assert.Contains("text   ok_text: The transaction was cancelled.", cancelled);
		Assert.Contains("text   shop_drinks: 1", cancelled);
		Assert.DoesNotContain("\"Purchase\"", output);
	}

	[Fact]
	public void BackKeyClosesTheOpenScreenElseAsksToExit()
	{
		// Each escape closes the top screen: credits, then help, then settings, then missions and
		// shop. On the bare menu it opens the quit question, which cancel dismisses and confirm
		// accepts.
		string output = Host.play(MENU + "click settings\nclick credits\nkey escape\nshow\nclick help\nkey escape\nshow\nkey escape\nshow\n"
			+ "click mission\nkey escape\nclick shop\nkey escape\nshow\nkey escape\nshow\nclick cancel\nshow\nkey escape\nclick confirm\nshow\n");

		Assert.DoesNotContain("credits_back", Host.shown(output, 1));
		Assert.Contains("settings_back", Host.shown(output, 1));
		Assert.DoesNotContain("tutorial_text", Host.shown(output, 2));
		Assert.Contains("settings_back", Host.shown(output, 2));
		Assert.Contains("press  mission settings shop play\n", Host.shown(output, 3));
		Assert.Contains("press  mission settings shop play\n", Host.shown(output, 4));
		Assert.Contains("SubEvent : \"ScreenExit\", ScreenName : \"Shop\"", output);
		Assert.Contains("text   yesno_text: Quit the game?", Host.shown(output, 5));
		Assert.DoesNotContain("yesno_text", Host.shown(output, 6));
		Assert.Contains("SubEvent : \"AppExit\", ScreenName : \"MainMenu\"", output);
		// Confirming quits the game, so the program stops reading and the final show never runs.
		Assert.DoesNotContain("> show", output.Substring(output.IndexOf("> click confirm")));
	}

	[Fact]
	public void CheatsGiveTacosAndDrinksAndTheirButtonsAddMore()
	{
		// Cheats start at 9999 drinks and 99999 tacos. One press of each button adds 10 drinks and
		// 500 tacos, giving 10009 and 100499.
		string output = Host.play(MENU + "click shop\nwait 0.1\nshow\nclick addTacos\nclick addEnergyDrink\nwait 0.1\nshow\n", "--cheats");

		string shop = Host.shown(output, 1);
		Assert.Contains("text   shop_drinks: 9999\n  text   shop_tacos: 99999", shop);
		Assert.Contains(" addTacos addEnergyDrink", shop);
		Assert.Contains("text   shop_drinks: 10009\n  text   shop_tacos: 100499", Host.shown(output, 2));
	}

	[Fact]
	public void WithoutTheHudTheTestReadoutsShow()
	{
		// With --hud none the test readouts replace the menu: they all read zero and no button can
		// be pressed.
		string shown = Host.shown(Host.play(MENU + "show\n", "--hud none"), 1);

		Assert.Contains("text   txt_distanceRan: 0 m\n  text   txt_tacosAllAcquired: 0\n  text   txt_tacoRush: tacos:0\n  text   txt_score: score:0", shown);
		Assert.DoesNotContain("mm_bestscore", shown);
		Assert.DoesNotContain("press", shown);
	}

	[Fact]
	public void OnlineInterstitialsShowAtStartAndAfterARunAndAVideoRevives()
	{
		// Runs online from launch through a run that ends in the continue offer, a revive by
		// video, a retry and a return to the menu; the retry and the return each bring an
		// interstitial.
		string output = Host.play("wait 0.5\nshow\nclick play\nclick next\nclick next\nclick close\nwait 1\n" + Host.START_RUN
			+ "wait 10\nshow\nclick continue_pup_watchAd\nwait 0.5\nshow\nwait 20\nclick retry\nwait 0.5\ntap\nwait 21\nclick mainmenu\nwait 0.5\nshow\n", "--online");

		// The intro ends as soon as an interstitial is ready, well before its 3 seconds, and the game shows it.
		string start = output.Substring(0, output.IndexOf("> show"));
		Assert.Matches("Interstitial Ready(.|\n)*ScreenName : \"MainMenu\"(.|\n)*Interstitial Complete", start);
		Assert.Contains("text   mm_bestscore: 0", Host.shown(output, 1));
		Assert.Contains("press  pause continue_pup_watchAd drink", Host.shown(output, 2));
		Assert.Contains("[TOOLS] Showing Video Advertisement!", output);
		string revived = Host.shown(output, 3);
		Assert.Contains("MainCharacter at (-400, -120) [Run]", revived);
		Assert.DoesNotContain("continue_countdown", revived);
		// Each check takes the output after a command's echo, and for the retry only up to the
		// tap, so the interstitial must complete before play resumes.
		string retry = output.Substring(output.IndexOf("> click retry"));
		Assert.Contains("Interstitial Complete", retry.Substring(0, retry.IndexOf("> tap")));
		string menu = output.Substring(output.IndexOf("> click mainmenu"));
		Assert.Matches("Interstitial Complete(.|\n)*> show\n  text   mm_bestscore: [1-9]", menu);

		// Offline nothing is ready: no video button, and the menu comes back without an ad.
		string offline = Host.play(Host.TO_INITIAL_PHASE + Host.START_RUN + "wait 10\nshow\nwait 6\nclick mainmenu\nwait 0.5\nshow\n");
		// Offline, the continue offer lacks the video button, and the interstitial fails with a
		// network error instead of completing.
		Assert.Contains("press  pause drink\n", Host.shown(offline, 1));
		Assert.Contains("text   mm_bestscore:", Host.shown(offline, 2));
		Assert.Contains("[TOOLS] Interstitial Failed Network Error", offline);
		Assert.DoesNotContain("Interstitial Complete", offline);

		// A retry after a run waits for an interstitial still loading (the network drops a second) up to the timeout, 10 s.
		RulesTests.load(RulesTests.newDataPath(), () => { });
		Scenes.register(false, true);
		Engine.loadFirstScene("Intro");
		// Five seconds reach the menu. The phase is then forced to game over, with a retry flagged
		// in the save data.
		Engine.run(5);
		GameManager.setCurrentPhase(Assets.Gameplay.GameEnums.MainScreenPhases.MSP_OVER);
		SaveManager.getSaveDataManager().getSaveData().isGameRetry = true;
		Engine.online = true;
		// One online frame lets an interstitial start loading before the retry.
		Engine.frame();
		GameManager.retryGame();
		// While the network is gone for a second, the retry keeps waiting in the over phase. Once
		// it is back, the wait ends and play returns to the initial phase.
		Engine.online = false;
		Engine.run(1);
		Assert.Equal(Assets.Gameplay.GameEnums.MainScreenPhases.MSP_OVER, GameManager.getCurrentPhase());
		Engine.online = true;
		Engine.run(1);
		Assert.Equal(Assets.Gameplay.GameEnums.MainScreenPhases.MSP_INITIAL, GameManager.getCurrentPhase());
		// No engine errors may have been logged along the way.
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EveryTrackingEventReachesTheAnalyticsLog()
	{
		// A save with 1000 tacos lets one burrito be bought. The script passes through pause,
		// focus, the shop, a normal dash run, the menu and the quit confirmation, so every
		// analytics event is sent.
		string output = Host.play(MENU + "pause on\npause off\nfocus lost\nfocus back\nclick shop\nwait 1\nclick powerUp\nclick buyBurrito\nclick shop_back\n"
			+ "click play\nwait 1\nclick normal\nwait 20\nclick mainmenu\nwait 1\nkey escape\nclick confirm\n", "", saved("\"tacosTotal\":1000"));

		Assert.Contains("Initializing flurry analytics with api key demo-flurry-key", output);
		// The first analytics event logged must be AppStart, numbered 002.
		Assert.StartsWith("Flurry logEvent: 002 {param1={ SubEvent : \"AppStart\" }", output.Substring(output.IndexOf("Flurry logEvent")));
		foreach(string e in new[] { "AppStart", "ScreenEnter", "ScreenExit", "UsedItem", "GameComplete", "Transaction", "ShopEntry", "Purchase", "AppInterrupt", "AppResume", "AppExit" })
		{
			// Each event must reach both the analytics service's log and the game's own tracking
			// log.
			Assert.Matches("Flurry logEvent: 00\\d \\{param1=\\{ SubEvent : \"" + e + "\"", output);
			Assert.Matches("Tracking Event Log for eventName: 00\\d param1 : \\{ SubEvent : \"" + e + "\"", output);
		}
		// One second in the shop logs a Duration of 1.00, and 1000 tacos less the 200 burrito
		// leave 800.
		Assert.Contains("param1={ SubEvent : \"ScreenExit\", ScreenName : \"Shop\", Duration : \"1.00\", TotalTacos : \"800\", EnergyDrinks : \"1\" }, param2={ HighestScore : \"0\" }", output);
		Assert.Contains("param1={ SubEvent : \"UsedItem\", UsedItem : \"NormalDash\", CurrencyType : \"Tacos\"", output);
		Assert.Contains("param1={ SubEvent : \"AppInterrupt\", ScreenName : \"MainMenu\"", output);
		Assert.Matches("SubEvent : \"GameComplete\", TacosCollected : \"[1-9]", output);
	}

	/// <summary>
	/// Builds Parameters from alternating key and value arguments, so args("k", 1, "m", 2) sets k
	/// to 1 and m to 2. Keys must be strings, and an odd count reads past the end of the array.
	/// </summary>
	static Parameters args(params object[] p_pairs)
	{
		Parameters p = new Parameters();
		for(int i = 0; i < p_pairs.Length; i += 2) p.set((string)p_pairs[i], p_pairs[i + 1]);
		return p;
	}

	[Fact]
	public void EachAdProviderLoadsShowsAndCallsBackAsItsCodeSays()
	{
		// Starts from a reset engine with the network up, so that providers can initialize and
		// load.
		Engine.reset();
		Engine.online = true;
		// AdsManager keeps the bridge it met first, which an earlier in-process game and the reset destroyed.
		Type bridge = typeof(AdsManager).Assembly.GetType("Tools.Advertisement.AdsBridge");
		// Points AdsManager back at the current bridge through reflection, because the field is
		// private and static.
		typeof(AdsManager).GetField("m_adsBridge", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, bridge.GetProperty("instance").GetValue(null));
		string called = "";
		// Each registered callback appends its event name, so called records which events fired
		// and in what order.
		Action<AdsEventIds> on = id => AdsManager.registerCallback(id, () => called += id + " ");
		// Switched-off kinds go on to continue, whether an ad is ready or not.
		Action showDisabled = () => { AdsManager.isVideoEnabled(false); AdsManager.isInterstitialEnabled(false);
			on(AdsEventIds.ON_VIDEO_CONTINUE); on(AdsEventIds.ON_INTERSTITIAL_CONTINUE); AdsManager.showVideo(); AdsManager.showInterstitial(); };

		// Unity Ads: every zone is ready once initialized; a shown video reports finished on the next frame.
		AdsManager.initialize(AdProviderId.AD_PROVIDER_UNITYADS, args(AdUnityConstants.ANDROID_APP_ID, "app"));
		Engine.run(0.2f);
		Assert.True(AdsManager.isInitialized() && AdsManager.isVideoReady() && AdsManager.isInterstitialReady());
		// The finished callback is registered after showVideo and still fires, because the report
		// waits for the next frame.
		AdsManager.showVideo();
		on(AdsEventIds.ON_VIDEO_FINISHED);
		Engine.frame();
		Assert.Equal("ON_VIDEO_FINISHED ", called);

		// AdMob: an interstitial asked for is ready on the next frame and used up by showing it; it has no video.
		AdsManager.initialize(AdProviderId.AD_PROVIDER_ADMOB, args(AdAdmobConstants.ANDROID_AD_UNIT_ID, "b", AdAdmobConstants.ANDROID_INTERSTITIAL_UNIT_ID, "i"));
		AdsManager.loadInterstitial();
		Assert.False(AdsManager.isInterstitialReady());
		Engine.frame();
		Assert.True(AdsManager.isInterstitialReady());
		Assert.False(AdsManager.isVideoReady());
		AdsManager.showInterstitial();
		on(AdsEventIds.ON_INTERSTITIAL_FINISHED);
		// Showing uses the interstitial up at once, before the frame that delivers
		// ON_INTERSTITIAL_FINISHED.
		Assert.False(AdsManager.isInterstitialReady());
		Engine.frame();
		on(AdsEventIds.ON_VIDEO_FAILED);
		AdsManager.showVideo();
		// The failure is reported during showVideo itself, with no frame in between, since this
		// provider has no video.
		Assert.Equal("ON_VIDEO_FINISHED ON_INTERSTITIAL_FINISHED ON_VIDEO_FAILED ", called);

		// Chartboost caches both kinds at initialize; a rewarded video reports finished once.
		called = "";
		AdsManager.initialize(AdProviderId.AD_PROVIDER_CHARTBOOST, args(AdChartboostConstants.ANDROID_APP_ID, "a", AdChartboostConstants.ANDROID_APP_SIGNATURE, "s"));
		// Nothing is ready straight after initialize; the cache fills on the next frame.
		Assert.False(AdsManager.isVideoReady());
		Engine.frame();
		Assert.True(AdsManager.isVideoReady() && AdsManager.isInterstitialReady());
		AdsManager.showVideo();
		on(AdsEventIds.ON_VIDEO_FINISHED);
		AdsManager.showInterstitial();
		on(AdsEventIds.ON_INTERSTITIAL_FINISHED);
		Engine.frame();
		Assert.Equal("ON_VIDEO_FINISHED ON_INTERSTITIAL_FINISHED ", called);
		// The video that was shown is used up. showDisabled then checks that both switched-off
		// kinds answer with continue.
		Assert.False(AdsManager.isVideoReady());
		showDisabled();
		Assert.Equal("ON_VIDEO_FINISHED ON_INTERSTITIAL_FINISHED ON_VIDEO_CONTINUE ON_INTERSTITIAL_CONTINUE ", called);

		// Branobex initializes with only interstitials, or only banners, too.
		AdsManager.initialize(AdProviderId.AD_PROVIDER_BRANOBEX, args(AdBranobexConstants.INTERSTITIAL_ADS, new ArrayList { new AdBranobexIntersAd() }));
		Engine.frame();
		Assert.True(AdsManager.isInitialized());
		AdsManager.initialize(AdProviderId.AD_PROVIDER_BRANOBEX, args(AdBranobexConstants.BANNER_ADS, new ArrayList { new AdBranobexBannerAd() }));
		Engine.frame();
		Assert.True(AdsManager.isInitialized());

		// Branobex reports nothing ready and no interstitial back; its video fails at once.
		called = "";
		// Given both lists, the provider initializes: showInterstitial("0") counts one
		// interstitial shown and showBanner makes banner 0 visible. Only the video's immediate
		// failure calls back.
		AdsManager.initialize(AdProviderId.AD_PROVIDER_BRANOBEX, args(AdBranobexConstants.BANNER_ADS, new ArrayList { new AdBranobexBannerAd() },
			AdBranobexConstants.INTERSTITIAL_ADS, new ArrayList { new AdBranobexIntersAd() }));
		Engine.frame();
		Assert.False(AdsManager.isInterstitialReady());
		on(AdsEventIds.ON_INTERSTITIAL_FINISHED);
		AdsManager.showInterstitial("0");
		AdsManager.showBanner();
		on(AdsEventIds.ON_VIDEO_FAILED);
		AdsManager.showVideo();
		Engine.frame();
		Assert.Equal(1, AdBranobex.interstitialsShown);
		Assert.Contains(0, AdBranobex.visibleBanners);
		Assert.Equal("ON_VIDEO_FAILED ", called);

		// Offline an AdMob interstitial asked for fails, and a show fails at once.
		Engine.online = false;
		called = "";
		AdsManager.initialize(AdProviderId.AD_PROVIDER_ADMOB, args(AdAdmobConstants.ANDROID_AD_UNIT_ID, "b", AdAdmobConstants.ANDROID_INTERSTITIAL_UNIT_ID, "i"));
		AdsManager.loadInterstitial();
		Engine.frame();
		Assert.False(AdsManager.isInterstitialReady());
		on(AdsEventIds.ON_INTERSTITIAL_FAILED);
		AdsManager.showInterstitial();
		// With no network the load fails on its frame, and a later show reports the failure
		// immediately.
		Assert.Equal("ON_INTERSTITIAL_FAILED ", called);
		showDisabled();
		AdsManager.initialize(AdProviderId.AD_PROVIDER_UNITYADS, args(AdUnityConstants.ANDROID_APP_ID, "app"));
		showDisabled();
		// Switched-off kinds also continue offline, for AdMob and again after Unity Ads
		// initializes with no network.
		Assert.Equal("ON_INTERSTITIAL_FAILED ON_VIDEO_CONTINUE ON_INTERSTITIAL_CONTINUE ON_VIDEO_CONTINUE ON_INTERSTITIAL_CONTINUE ", called);

		// On an iPhone each provider takes its iOS ids; a skipped Unity Ads interstitial has been seen, so it finishes.
		Services.reset();
		Engine.online = true;
		Application.platform = RuntimePlatform.IPhonePlayer;
		called = "";
		AdsManager.initialize(AdProviderId.AD_PROVIDER_UNITYADS, args(AdUnityConstants.IOS_APP_ID, "ios"));
		Engine.run(0.2f);
		Assert.True(AdsManager.isInitialized());
		UnityEngine.Advertisements.Advertisement.userSkips = true;
		AdsManager.showInterstitial();
		on(AdsEventIds.ON_INTERSTITIAL_FINISHED);
		Engine.frame();
		Assert.Equal("ON_INTERSTITIAL_FINISHED ", called);
		// AdMob and Chartboost must each initialize from their iOS ids alone.
		AdsManager.initialize(AdProviderId.AD_PROVIDER_ADMOB, args(AdAdmobConstants.IOS_AD_UNIT_ID, "b", AdAdmobConstants.IOS_INTERSTITIAL_UNIT_ID, "i"));
		AdsManager.loadBanner();
		AdsManager.loadInterstitial();
		Engine.run(0.2f);
		Assert.True(AdsManager.isInitialized());
		AdsManager.initialize(AdProviderId.AD_PROVIDER_CHARTBOOST, args(AdChartboostConstants.IOS_APP_ID, "a", AdChartboostConstants.IOS_APP_SIGNATURE, "s"));
		Engine.run(0.2f);
		Assert.True(AdsManager.isInitialized());
	}
}
