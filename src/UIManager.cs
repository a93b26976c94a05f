/*
 * Routes button presses from every menu screen to game state, save data, audio and tracking. Each
 * public handler takes a string key that picks a switch case. A case usually sends screen exit and
 * enter tracking events, sets GameManager's current screen, toggles a screen's GameObject through
 * that screen's static s_instance, and plays a sound id from AudioConstants. Purchases and
 * continues read counts from SaveManager, compare them to a cost, deduct, call SaveManager.save,
 * then report the transaction to TrackingUtil. An unmatched key does nothing inside a switch, but
 * steps placed before or after that switch still run.
 */
using UnityEngine;

using Assets.Gameplay.GameEnums;
using Assets.Gameplay;
using Assets.MainEnums;
using Assets.Utils.Audio;
using Assets.Utils.MissionEnums;

/// <summary>
/// Keeps no state of its own apart from the static instance, so every decision here reads
/// SaveManager, GameManager or the screen singletons at the moment of the press.
/// </summary>
public class UIManager : MonoBehaviour {
	#region SINGLETON
	/// <summary>
	/// Stays null until Awake runs; if several UIManager objects awaken, the last one assigned is
	/// the one getInstance returns.
	/// </summary>
	private static UIManager s_instance = null;
	public static UIManager getInstance(){
		return s_instance;
	}
	/// <summary>
	/// Scripts that call getInstance before this Awake has run receive null.
	/// </summary>
	void Awake(){
		s_instance = this;
	}
	#endregion
	
	#region PUBLIC METHODS
	/*
	 * Main Menu
	 * 	BUTTONS:
	 * 	- play
	 * 	- mission
	 * 	- settings
	 * 	- shop
	 */
	public void MainMenuUIEvents(string p_uiTriggered){
		switch(p_uiTriggered){
		case "play":
			// The saved tutorial flag is read first; it is set to true only when the help screen
			// is closed in HelpUIEvents, so every "play" before that goes through the help screen.
			bool hasShownTutorial = SaveManager.getSaveDataManager().getHasShownTutorial();
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			MainMenuUI.s_instance.isPlayButtonPressed(true);
			AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS);
		// First play: the help screen opens in first-run mode and isFirstRun is cleared and saved,
		// while hasShownTutorial stays false until "close" in HelpUIEvents.
		if(hasShownTutorial == false){
                TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_HELP);
			    GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_HELP);
				HelpUI.s_instance.gameObject.SetActive(true);
				HelpUI.s_instance.firstRunTutorial(true);
				SaveManager.getSaveDataManager().setIsFirstRun(false);
				SaveManager.save();
			}
        else {
                // Tutorial already shown, so play goes straight to the initial phase screen.
                TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
                GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
		    }
			break;

		case "mission":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_MISSIONS);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_MISSIONS);
			// This case plays both the pop-up and the button-press sound.
			AudioManager.playSFX(AudioConstants.SFX_POPUP);
			MissionScreenUI.s_instance.showMissions();
			AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS);
			break;
		case "settings":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
			AudioManager.playSFX(AudioConstants.SFX_POPUP);
			SettingsUI.s_instance.gameObject.SetActive(true);
			break;
		case "shop":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
		    TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_SHOP);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_SHOP);
		    // The shop entry event records which screen the shop was opened from; the debriefing
		    // handler sends the same event with GS_DEBRIEFING.
		    TrackingUtil.sendShopEntryEvent(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN, "ShopButton");
			AudioManager.playSFX(AudioConstants.SFX_POPUP);
			ShopScreenUI.s_instance.gameObject.SetActive(true);
			break;
		}
	}

	/*
	 * Initial Phase UI
	 * 	BUTTONS:
	 * 	- normal
	 * 	- mega
	 * 	- plusfive
	 * 	- outside
	 */
	public void InitialPhaseUIEvents(string p_uiTriggered){
		// Set only when a purchase succeeds; after the switch it opens the action phase UI and
		// closes the initial phase panel.
		bool isExit = false;
		// Played for every key, "outside" included, before the switch picks a case.
		AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS);
		switch(p_uiTriggered){
		case "normal":
			// Worked example for "normal": with 1200 tacos the cost of 500 is affordable, tracking
			// reports 1200 before and 700 after, and the drink count is passed as both before and
			// after because only tacos are spent.
			int tacosCurrency = SaveManager.getSaveDataManager().getTacosTotalCount();
			if(tacosCurrency >= 500){
                int drinksCurr = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                int usedTaco = tacosCurrency - 500;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrency, usedTaco, drinksCurr, drinksCurr, "Activated Item NormalDash");
                TrackingUtil.sendUsedItemEvent("NormalDash", "Tacos");
		
				// Deducted and saved before the phase changes and the power activates.
				SaveManager.getSaveDataManager().deductFromTacosTotalCount(500);
                SaveManager.save();

				GameManager.setCurrentPhase(MainScreenPhases.MSP_ACTION, false);
				MainCharacterPower.activatePower(PowerTypes.POW_NORMAL_DASH);
				isExit = true;
			}else{
				// Not enough tacos: an error pop-up is shown, isExit stays false and the phase is
				// left unchanged.
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS, true);
			break;
		case "mega":
			// Same pattern as "normal", at a cost of 1000 tacos and with the mega dash power.
			int tacosCurrency2 = SaveManager.getSaveDataManager().getTacosTotalCount();
			if(tacosCurrency2 >= 1000){
                int drinksCurr = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                int usedTaco = tacosCurrency2 - 1000;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrency2, usedTaco, drinksCurr, drinksCurr, "Activated Item MegaDash");
                TrackingUtil.sendUsedItemEvent("MegaDash", "Tacos");
                SaveManager.getSaveDataManager().deductFromTacosTotalCount(1000);
                SaveManager.save();

				GameManager.setCurrentPhase(MainScreenPhases.MSP_ACTION, false);
				MainCharacterPower.activatePower(PowerTypes.POW_MEGA_DASH);
				isExit = true;
			}else{
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			break;
		case "plusfive":
			// Same pattern again, at a cost of 2000 tacos and with the plus-five power.
			int tacosCurrency3 = SaveManager.getSaveDataManager().getTacosTotalCount();
			if(tacosCurrency3 >= 2000){
                int drinksCurr = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                int usedTaco = tacosCurrency3 - 2000;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrency3, usedTaco, drinksCurr, drinksCurr, "Activated Item PlusFive");
                TrackingUtil.sendUsedItemEvent("PlusFive", "Tacos");
                SaveManager.getSaveDataManager().deductFromTacosTotalCount(2000);
                SaveManager.save();

				GameManager.setCurrentPhase(MainScreenPhases.MSP_ACTION, false);
				MainCharacterPower.activatePower(PowerTypes.POW_PLUS_FIVE);
				isExit = true;
			}else{
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			break;
		case "outside":
			// Closes the initial phase panel without spending anything.
			InitialPhaseUI.s_instance.playerClickOutside();
			break;
		}
		// The success branches of all three purchase cases share this step.
		if(isExit){
			ActionPhaseUI.s_instance.gameObject.SetActive(true);
			InitialPhaseUI.s_instance.playerClickOutside();
		}
	}
	
	/*
	 * Debriefing Screen UI
	 * 	BUTTONS:
	 * 	- shop
	 * 	- mainmenu
	 * 	- retry
	 */
	public void DebriefingScreenUIEvents(string p_uiTriggered){
		// Played for every key, before the switch.
		AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS);
		switch(p_uiTriggered){
		case "retry":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING);
			TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
    		// The retry flag is written and saved before GameManager.retryGame runs.
    		SaveManager.getSaveDataManager().getSaveData().isGameRetry = true;
    		SaveManager.save();
			DebriefingScreenUI.s_instance.gameObject.SetActive(false);
			GameManager.retryGame();
			break;
		case "mainmenu":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING);
			TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			// Cleared and saved here, so a later game does not start with the retry flag set.
			SaveManager.getSaveDataManager().getSaveData().isGameRetry = false;
			SaveManager.save();
			DebriefingScreenUI.s_instance.gameObject.SetActive(false);
			GameManager.resetGame();
			break;
		// The debriefing screen is left active here, which is what lets the shop's "back" case
		// send the player back to it.
		case "shop":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING);
			TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_SHOP);
			GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_SHOP);
            TrackingUtil.sendShopEntryEvent(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING, "ShopButton");
			ShopScreenUI.s_instance.gameObject.SetActive(true);
			break;
		}
		// Runs after every key, unmatched ones included.
		DebriefingScreenUI.s_instance.stopAnimations();
	}

	/*
	 * Shop Screen UI
	 * 	BUTTONS:
	 * 	- back
	 * 	- energy
	 * 	- powerUp
	 * 	- buySixPack
	 * 	- buyDozen
	 * 	- buyCase
	 * 	- buyBurrito
	 * 	- buySegway
	 * 	- buyDoubleScore
	 */
	public void ShopScreenUIEvents(string p_uiTriggered){
			AudioManager.playSFX(AudioConstants.SFX_BUTTON_PRESS);
        switch(p_uiTriggered){
			/*
			 * "back" closes this screen and returns to the debriefing screen
			 * if it is active, otherwise to the main menu.
			 */
		case "back":
            TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_SHOP);
			// The choice only changes which screen is tracked and set as current; the shop object
			// is hidden in both cases.
			if(DebriefingScreenUI.s_instance.gameObject.activeSelf){
				TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING);
				GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_DEBRIEFING);
			}
			else{
			    TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
				GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
			}
			ShopScreenUI.s_instance.gameObject.SetActive(false);
			break;
			/*
			 * "energy" opens the energy drink shop tab, and closes the power up tab.
			 * Also changes the state of the button to "selected"
			 */
		case "energy":
			ShopScreenUI.s_instance.ShowEnergyTab();
			ShopScreenUI.s_instance.HidePowerUpTab();
			ShopScreenUI.s_instance.ChangeButtonState("energy");
			break;
			/*
			 * "powerUp" opens the power up shop tab, and closes the energy drink tab.
			 * Also changes the state of the button to "selected"
			 */
		case "powerUp":
			ShopScreenUI.s_instance.HideEnergyTab();
			ShopScreenUI.s_instance.ShowPowerUpTab();
			ShopScreenUI.s_instance.ChangeButtonState("powerUp");
			break;
		case "buySixPack":
			// While a transaction is already active, the tap is ignored without any pop-up; with
			// no network an error pop-up is shown instead of a purchase.
			if(!OnlineShopManager.getInstance().getIsTransactionActive()){
				if(OnlineShopManager.getInstance().getNetworkAvailability()){
					// The string passed to buyItem identifies the store item; the dozen and case
					// buttons pass their own ids.
					OnlineShopManager.getInstance().buyItem("1");
				}else{
					OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_NONETWORK);
				}
			}
			break;
		case "buyDozen":
			if(!OnlineShopManager.getInstance().getIsTransactionActive()){
				if(OnlineShopManager.getInstance().getNetworkAvailability()){
					OnlineShopManager.getInstance().buyItem("2");
				}else{
					OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_NONETWORK);
				}
			}
			break;
		case "buyCase":
			if(!OnlineShopManager.getInstance().getIsTransactionActive()){
				if(OnlineShopManager.getInstance().getNetworkAvailability()){
					OnlineShopManager.getInstance().buyItem("3");
				}else{
					OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_NONETWORK);
				}
			}
			break;
		case "buyBurrito":
			// The cost is read at index level+1 of upgradeCosts, the price of the next level; for
			// example, at saved level 0 the price is upgradeCosts[1].
			int burritoLevel = SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();
			int tacosCurrencyBurr = SaveManager.getSaveDataManager().getTacosTotalCount();
			int burritoCost = CollectibleBurrito.getInstance().upgradeCosts[burritoLevel+1];
			if (tacosCurrencyBurr >= burritoCost) {
				// Deducts, raises the level and saves, and only then sends the tracking events.
				SaveManager.getSaveDataManager().deductFromTacosTotalCount (burritoCost);
				SaveManager.getSaveDataManager().incrementBurritoUpgradeLevel();
				SaveManager.save();
				// Built from the level read before the increment plus one, so it names the level
				// just bought, e.g. "Burrito1" when going from level 0.
				string upgrade = "Burrito"+(burritoLevel+1);
                TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_INGAME, upgrade);

                int drinksCurr = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                // The balance after purchase is computed from the value read before deduction, not
                // re-read from save data.
                int tacosCurr = tacosCurrencyBurr - burritoCost;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrencyBurr, tacosCurr, drinksCurr, drinksCurr, "Bought Upgrade "+upgrade);
				// Refreshes the shop display so the new level and balance show.
				ShopScreenUI.s_instance.updateAll ();
			} else {
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			break;
		case "buySegway":
			// Same flow as the burrito upgrade, using the board level and the "Hombreboard" label.
			int boardLevel = SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();
			int tacosCurrencyBoard = SaveManager.getSaveDataManager().getTacosTotalCount();
			int boardCost = CollectibleBoard.getInstance().upgradeCosts[boardLevel+1];
			if (tacosCurrencyBoard >= boardCost) {
				SaveManager.getSaveDataManager().deductFromTacosTotalCount (boardCost);
				SaveManager.getSaveDataManager().incrementBoardUpgradeLevel();
				SaveManager.save();
				string upgrade = "Hombreboard"+(boardLevel+1);
                TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_INGAME, upgrade);

                int drinksCurrB = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                int tacosCurrB = tacosCurrencyBoard - boardCost;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrencyBoard, tacosCurrB, drinksCurrB, drinksCurrB, "Bought Upgrade "+upgrade);
				
				ShopScreenUI.s_instance.updateAll ();
			} else {
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			break;
		case "buyDoubleScore":
			// Same flow again for the double score upgrade.
			int doubleScoreLevel = SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();
			int tacosCurrencyDS = SaveManager.getSaveDataManager().getTacosTotalCount();
			int DSCost = CollectibleDoubleScore.getInstance().upgradeCosts[doubleScoreLevel+1];
			if (tacosCurrencyDS >= DSCost) {
				SaveManager.getSaveDataManager().deductFromTacosTotalCount (DSCost);
				SaveManager.getSaveDataManager().incrementDoubleScoreUpgradeLevel();
				SaveManager.save();
				string upgrade = "DoubleScore"+(doubleScoreLevel+1);
                TrackingUtil.sendPurchaseEvent(TrackingUtil.TrackingPurchaseType.PURCH_INGAME, upgrade);

                int drinksCurrDs = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
                int tacosCurrDs = tacosCurrencyDS - DSCost;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_INGAME, tacosCurrencyDS, tacosCurrDs, drinksCurrDs, drinksCurrDs, "Bought Upgrade "+upgrade);
				
				ShopScreenUI.s_instance.updateAll ();
			} else {
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_TACOS_ERROR);
			}
			break;
		}
	}

 /*
  * BUTTONS:
  * - bgm
  * - sfx
  * - help
  * - eula
  * - credits
  * - inquiry
  *   back
  */
public void SettingsUIEvents(string p_uiTriggered){
    switch(p_uiTriggered){
    // The saved flag is toggled, the off image updated and the flag saved; turning music on plays
    // the action-phase theme when the current phase is MSP_ACTION, otherwise the main menu theme.
    case "bgm":
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        bool bgmState = SaveManager.getSaveDataManager ().getIsBgmEnabled();
        bgmState = !bgmState;
        SettingsUI.s_instance.enableBgmOffImage(bgmState);
        SaveManager.getSaveDataManager ().setIsBgmEnabled (bgmState);
        SaveManager.save ();
        if (bgmState) {
            if (GameManager.getCurrentPhase () == MainScreenPhases.MSP_ACTION) {
                AudioManager.playBGM (AudioConstants.BGM_AP);
            } else {
                AudioManager.playBGM (AudioConstants.BGM_MP);
            }
        } else {
            AudioManager.stopCurrentBGM ();
        }
        break;
    case "sfx":
        // No press sound is played before the toggle; the sound is played only after effects are
        // turned back on, so disabling them is silent.
        bool sfxState = SaveManager.getSaveDataManager ().getIsSfxEnabled();
        sfxState = !sfxState;
        SettingsUI.s_instance.enableSfxOffImage(sfxState);
        SaveManager.getSaveDataManager ().setIsSfxEnabled (sfxState);
        SaveManager.save ();
        if (!sfxState) {
            AudioManager.stopAllSfx ();
        } else {
            AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        }
        break;
    // Help opens on top of settings; when it closes, HelpUIEvents sees settings still active and
    // tracks settings as the current screen again.
    case "help":
            TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
            TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_HELP);
            GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_HELP);
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        HelpUI.s_instance.gameObject.SetActive(true);
        break;
    case "inquiry":
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        // Opens the system mail handler with a prefilled subject line.
        Application.OpenURL("mailto:support@gamestudio.example?subject=Inquiry <Lucha Dash>");
        break;
    case "eula":
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        // Opens the agreement page outside the app.
        Application.OpenURL("http://gamestudio.example/eula.html");
        break;
    case "credits":
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
        // Credits open without tracking or a current-screen change; CreditsScreenUIEvents only
        // hides them again.
        CreditsScreenUI.s_instance.gameObject.SetActive(true);
        break;
    case "back":
            TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
            TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
            GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
        AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
            SettingsUI.s_instance.gameObject.SetActive(false);
        // Both settings and main menu objects are set explicitly, so main menu shows even if it
        // had been hidden.
        MainMenuUI.s_instance.gameObject.SetActive(true);
        break;
    }
}
	#region Help UI
	public void HelpUIEvents(string p_uiTriggered){
			// Played for every key, before the switch.
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
		switch(p_uiTriggered){
		case "next":
			// Pages move by exactly one from getPage; this method does not clamp the result before
			// passing it to setPage.
			HelpUI.s_instance.setPage(HelpUI.s_instance.getPage()+1);
				break;
			case "prev":
			HelpUI.s_instance.setPage(HelpUI.s_instance.getPage()-1);
				break;
			case "close":
			TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_HELP);
				HelpUI.s_instance.gameObject.SetActive(false);
            // Worked trace for a first play from the main menu: settings is inactive and
            // hasShownTutorial is still false, so the game goes to GS_INITIAL and MSP_INITIAL, and
            // only then is the flag set to true and saved.
            if(HelpUI.s_instance.isfirstRun()){
                if(!SettingsUI.s_instance.gameObject.activeSelf){
                    // A first-run close with the flag already true moves straight into the action
                    // phase instead.
                    if(SaveManager.getSaveDataManager().getHasShownTutorial()){
                        TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_ACTION);
                        GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_ACTION);
                        GameManager.setCurrentPhase(Assets.Gameplay.GameEnums.MainScreenPhases.MSP_ACTION, false);
                    }
                    else {
                        TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
                        GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_INITIAL);
                        GameManager.setCurrentPhase(Assets.Gameplay.GameEnums.MainScreenPhases.MSP_INITIAL, false);
                    }
                }
                SaveManager.getSaveDataManager().setHasShownTutorial(true);
                SaveManager.save();
                // Resets the page so the next time help opens it starts from page 0.
                HelpUI.s_instance.setPage(0);
            }
            else if(SettingsUI.s_instance.gameObject.activeSelf) {
                TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
                GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_SETTINGS);
            }
			break;
		}
	}
	#endregion
	/*
	 * Pause Button
	 */
		public void PauseButton(){
				// Pauses the game, cancels any running resume countdown so it cannot finish over
				// the pause screen, then shows the pause screen.
				AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
			GameManager.pauseGame();
			ResumeCountdown.s_instance.cancelResumeCountdown();
			PauseUI.s_instance.showPauseScreen();
		}
	/*
	 * Pause UI
	 * BUTTONS:
	 * - home
	 * - replay
	 * - resume
	 */

	public void pausePopUpUI(string p_uiTriggered){
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
			// The pause screen is hidden for every key; "home" and "replay" then show a yes/no
			// pop-up, whose answer is handled in yesNoConfirmationPopUp.
			PauseUI.s_instance.gameObject.SetActive (false);
		switch(p_uiTriggered){
		case "home":
			PauseUI.s_instance.gameObject.SetActive (false);
			// The text type set here is what yesNoConfirmationPopUp checks to decide between exit
			// and retry.
			YesNoPopUpUI.s_instance.showYesNoPopUp (popUpText.POPUP_TEXT_EXITAP);
			break;
		case "replay":
			PauseUI.s_instance.gameObject.SetActive (false);
			YesNoPopUpUI.s_instance.showYesNoPopUp (popUpText.POPUP_TEXT_RETRY);
			break;
		case "resume":
			PauseUI.s_instance.gameObject.SetActive (false);
			// Resuming goes through the countdown, which PauseButton cancels if the player pauses
			// again.
			ResumeCountdown.s_instance.showResumeCountdown();
			break;
		}
	}

	#region Mission UI
	public void backButton(){
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
		// Returns from the missions screen to the main menu, mirroring the "mission" case of
		// MainMenuUIEvents.
		MissionScreenUI.s_instance.gameObject.SetActive(false);
		MainMenuUI.s_instance.gameObject.SetActive(true);
		TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_MISSIONS);
		TrackingUtil.sendScreenEnter(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
		GameManager.setCurrentScreen(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
	}
	#endregion
	#endregion

	#region PUBLIC ANYTIME
	/*
	 * Displays all the screens
	 */
	public void displayAll(){
		// Activates every child of this object's parent, then turns back off the ones named
		// bg_temp, ResumePhase, ReviveImageUI and yesnopopup.
		foreach(Transform child in transform.parent){
			child.gameObject.SetActive(true);
			if(child.name == "bg_temp"){
				child.gameObject.SetActive(false);
			}
			if (child.name == "ResumePhase") {
				child.gameObject.SetActive(false);
			}
			 if (child.name == "ReviveImageUI") {
				child.gameObject.SetActive(false);
			}
			// The ShopScreen and OkOnlyPopup checks have empty bodies, so those children stay
			// active after this method.
			if (child.name == "ShopScreen") {
			}
			if (child.name == "OkOnlyPopup") {
			}
			if (child.name == "yesnopopup") {
				child.gameObject.SetActive(false);
			}
		}
	}
	#endregion

	#region Continue UI
		/*
		 * Continue UI CASES:
		 * - ad
		 * - drink
		 */
	public void continuePopUpUIEvents(string p_uiTriggered){
			// The pop-up sound is played for both keys, before the switch.
			AudioManager.playSFX (AudioConstants.SFX_POPUP);
		switch(p_uiTriggered){
		case "ad":
			// The ad path only starts the video and hides the continue pop-up; no currency is
			// spent here.
			GameManager.showVideoAds();
			ContinueUI.s_instance.gameObject.SetActive(false);
			break;
		case "drink":
			// Worked example: with 5 drinks and a cost of 2, tracking reports 5 before and 3
			// after, the stock is set to 3, mission progress gets 2, and the cost doubles to 4 for
			// the next continue.
			int energydrinkCurrency = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
			if(energydrinkCurrency >= SaveManager.getSaveDataManager().getEnergyDrinkCost()){
                int usedDrinks = SaveManager.getSaveDataManager().getEnergyDrinkCost();
                int tacos = SaveManager.getSaveDataManager().getTacosTotalCount();
                int drinks = energydrinkCurrency - usedDrinks;
                TrackingUtil.sendTransactionEvent(TrackingUtil.TrackingCurrencyType.CURR_PREMIUM, tacos, tacos, energydrinkCurrency, drinks, "Used Continue");
				ContinueUI.s_instance.gameObject.SetActive(false);
				SaveManager.getSaveDataManager().setEnergyDrinkStockCount(drinks);
                // Progress uses the cost read before it is doubled on the next line, so the amount
                // matches what was actually spent.
                MissionsManager.getInstance().addToMissionProgress(ObjectiveActions.USE, ObjectiveTargets.ENERGY_DRINK, SaveManager.getSaveDataManager().getEnergyDrinkCost());
				SaveManager.getSaveDataManager().setEnergyDrinkCost(SaveManager.getSaveDataManager().getEnergyDrinkCost() * 2);
				SaveManager.save();
				ReviveImageUI.s_instance.show();
			}else{
				OkPopUpUI.s_instance.show(OkTextType.OK_POPUP_ENERGY_DRINK_ERROR);
				// The continue timer is paused while the error shows; okConfirmationPopUp resumes
				// it when this pop-up is dismissed.
				ContinueUI.s_instance.pauseTimer();
			}
			break;
		}
	}

	/*
	 * Ok only pop up CASES:
	 * - confirm
	 */
	public void okConfirmationPopUp(){
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
		// Both branches hide the pop-up; only the energy drink error also resumes the continue
		// timer, and only while the continue pop-up is still active.
		if(OkPopUpUI.s_instance.getOkTextType() == OkTextType.OK_POPUP_ENERGY_DRINK_ERROR){
			if(ContinueUI.s_instance.gameObject.activeSelf){
				ContinueUI.s_instance.resumeTimer();
			}
			OkPopUpUI.s_instance.gameObject.SetActive(false);
		}
		else{
			OkPopUpUI.s_instance.gameObject.SetActive(false);
		}
	}

	public void yesNoConfirmationPopUp(string p_uiTriggered){
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);

		switch(p_uiTriggered){
		case "confirm":
			// The yes or no answer is stored on the pop-up before acting, and the pop-up is hidden
			// after the switch for every key.
			YesNoPopUpUI.s_instance.yesNoEvent = popUpEvent.POPUP_EVENT_YES;
			if(YesNoPopUpUI.s_instance.yesNoText == popUpText.POPUP_TEXT_RETRY){
				// Counters are reset and the retry flag is saved before the game restarts.
				ActionPhaseUI.s_instance.resetCounterValues ();
				SaveManager.getSaveDataManager().getSaveData().isGameRetry = true;
				SaveManager.save();
				GameManager.retryGame ();
			}else if(YesNoPopUpUI.s_instance.yesNoText == popUpText.POPUP_TEXT_EXITAP){
				// Leaving the action phase shows the main menu, hides the action and pause
				// screens, clears the retry flag and resets the game.
				TrackingUtil.sendScreenExit(Assets.Gameplay.GameEnums.GameScreens.GS_ACTION);
				ActionPhaseUI.s_instance.resetCounterValues ();
				MainMenuUI.s_instance.gameObject.SetActive (true);
				ActionPhaseUI.s_instance.gameObject.SetActive (false);
				PauseUI.s_instance.gameObject.SetActive(false);
				SaveManager.getSaveDataManager().getSaveData().isGameRetry = false;
				SaveManager.save();
				GameManager.resetGame ();
			}else if(YesNoPopUpUI.s_instance.yesNoText == popUpText.POPUP_TEXT_EXITGAME){
                // App exit is tracked before Application.Quit ends the app.
                TrackingUtil.sendAppExit(Assets.Gameplay.GameEnums.GameScreens.GS_MAIN);
				Application.Quit ();
			}
			break;
		case "cancel":
			YesNoPopUpUI.s_instance.yesNoEvent = popUpEvent.POPUP_EVENT_NO;
			// Cancelling a retry or exit reopens the pause screen that pausePopUpUI hid;
			// cancelling an app exit just closes the pop-up.
			if(YesNoPopUpUI.s_instance.yesNoText == popUpText.POPUP_TEXT_RETRY || YesNoPopUpUI.s_instance.yesNoText == popUpText.POPUP_TEXT_EXITAP ){
				PauseUI.s_instance.gameObject.SetActive (true);
			}
			break;
		}
		YesNoPopUpUI.s_instance.gameObject.SetActive(false);
	}
	#endregion

	#region Credits UI
	public void CreditsScreenUIEvents(string p_uiTriggered){
			AudioManager.playSFX (AudioConstants.SFX_BUTTON_PRESS);
		switch(p_uiTriggered){
		case "back":
			// Hides credits only, leaving settings open beneath them.
			CreditsScreenUI.s_instance.gameObject.SetActive(false);
			break;
		}
	}
	#endregion

	#region Cheats
	/*
	 * Cheat
	 */
	public void doCheat(string p_cheatCode){
		// Adds 500 tacos or 10 energy drinks straight through the setters, with no sound, tracking
		// or save call in this method.
		switch(p_cheatCode){
		case "addTacos":
			int tacosCurrency = SaveManager.getSaveDataManager().getTacosTotalCount();
			SaveManager.getSaveDataManager().setTacosTotalCount(tacosCurrency+500);
			break;
		case "addEnergyDrink":
			int energydrinkCurrency = SaveManager.getSaveDataManager().getEnergyDrinkStockCount();
			SaveManager.getSaveDataManager().setEnergyDrinkStockCount(energydrinkCurrency+10);
			break;
		}
	}
	#endregion
}
