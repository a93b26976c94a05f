/*
 * Builds string-keyed event payloads and passes them to TrackingManager.sendLog under one of three
 * category codes. Every public send method returns at once while tracking is disabled, otherwise
 * it starts the payload with a SubEvent name. Most methods then add the player's taco total, drink
 * stock and top score from SaveManager's data, so that data must already be loaded. Screen enter
 * and exit calls share a table of entry times, from which the exit event derives how long the
 * screen was open.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Gameplay;
using GameEnums = Assets.Gameplay.GameEnums;
using Assets.Utils;
using Tools.Tracking;

public class TrackingUtil
{

    public enum TrackingCurrencyType { CURR_INGAME = 0, CURR_PREMIUM = 1    };
    public enum TrackingPurchaseType { PURCH_INGAME = 0, PURCH_IAP = 1      };

    /// <summary>
    /// App lifecycle and screen events go under the non-game code, item use and run completion
    /// under the game code, and shop, purchase and transaction events under the purchase code.
    /// </summary>
    private const string TRACKTYPE_GAME = "001";
    private const string TRACKTYPE_NONGAME = "002";
    private const string TRACKTYPE_PURCHASE = "003";

    private static bool s_isEnabled = true;

    /// <summary>
    /// Maps a screen to the unscaled time of its last entry, or to -1 once its exit has been sent.
    /// </summary>
    private static Dictionary<GameEnums.GameScreens, float> s_screenEntryTimes = new Dictionary<GameEnums.GameScreens, float>();

    /// <summary>
    /// Write-only; no getter exists, so other code cannot read the current state through it.
    /// </summary>
    public static bool isTrackingEnabled
    {
        set
        {
            s_isEnabled = value;
        }
    }

    public static void sendAppstartEvent()
    {
        if ( !s_isEnabled )
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "AppStart" );

        // App start and resume send only the SubEvent, without the default player values.
        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendAppResumeEvent()
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "AppResume" );

        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendAppInterruptEvent( GameEnums.GameScreens p_screenName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "AppInterrupt" );
        tParams.Add( "ScreenName", getScreenNameString( p_screenName ) );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendAppExit( GameEnums.GameScreens p_screenName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "AppExit" );
        tParams.Add( "ScreenName", getScreenNameString( p_screenName ) );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendScreenEnter( GameEnums.GameScreens p_screenName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        if ( s_screenEntryTimes.ContainsKey( p_screenName ) )
        {
            // A repeated enter without an exit overwrites the earlier time, so the duration counts
            // only from the latest entry.
            s_screenEntryTimes[ p_screenName ] = Time.unscaledTime;
        }
        else
        {
            s_screenEntryTimes.Add( p_screenName, Time.unscaledTime );
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "ScreenEnter" );
        tParams.Add( "ScreenName", getScreenNameString( p_screenName ) );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendScreenExit( GameEnums.GameScreens p_screenName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        float tDuration = 0;

        // A screen that was never entered, or whose exit was already sent, keeps a duration of 0.
        if ( s_screenEntryTimes.ContainsKey( p_screenName ) && s_screenEntryTimes[ p_screenName ] != -1 )
        {
            // Time.unscaledTime ignores Time.timeScale, so time spent paused still counts:
            // entering at 12.5 and exiting at 20.25 gives 7.75.
            tDuration = Time.unscaledTime - s_screenEntryTimes[ p_screenName ];

            // Resets the entry to -1 so a second exit without a new enter reports 0 instead of
            // reusing the old time.
            s_screenEntryTimes[ p_screenName ] = -1;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "ScreenExit" );
        tParams.Add( "ScreenName", getScreenNameString( p_screenName ) );
        // F2 keeps two decimal places, so 7.75 is sent as "7.75" and 3.1 as "3.10".
        tParams.Add( "Duration", tDuration.ToString( "F2" ) );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_NONGAME, tParams );
    }

    public static void sendUsedItemEvent( string p_itemName, string p_currencyType )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "UsedItem" );
        tParams.Add( "UsedItem", p_itemName );
        tParams.Add( "CurrencyType", p_currencyType );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_GAME, tParams );
    }

    public static void sendGameCompleteEvent( int p_tacosInRun, int p_scoreInRun )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "GameComplete" );
        tParams.Add( "TacosCollected", p_tacosInRun.ToString() );
        tParams.Add( "Score", p_scoreInRun.ToString() );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_GAME, tParams );
    }

    public static void sendTransactionEvent( TrackingCurrencyType p_currencyType, int p_tacosBefore, int p_tacosAfter, int p_drinksBefore, int p_drinksAfter, string p_reason )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "Transaction" );

        // A value outside the two listed currency types adds no CurrencyType key at all.
        if ( p_currencyType == TrackingCurrencyType.CURR_INGAME )
        {
            tParams.Add( "CurrencyType", "Tacos" );
        }
        else if ( p_currencyType == TrackingCurrencyType.CURR_PREMIUM )
        {
            tParams.Add( "CurrencyType", "EnergyDrinks" );
        }

        tParams.Add( "TacosBefore", p_tacosBefore.ToString() );
        tParams.Add( "TacosAfter", p_tacosAfter.ToString() );
        tParams.Add( "EnergyDrinksBefore", p_drinksBefore.ToString() );
        tParams.Add( "EnergyDrinksAfter", p_drinksAfter.ToString() );

        tParams.Add( "Reason", p_reason );
        // Adds the top score itself instead of calling addDefaultParams, so it leaves out the taco
        // and drink totals, whose before and after values are already in the payload.
        tParams.Add( "HighestScore", SaveManager.getSaveDataManager().getTopScore().ToString() );

        TrackingManager.sendLog( TRACKTYPE_PURCHASE, tParams );
    }

    public static void sendShopEntryEvent( GameEnums.GameScreens p_screenName, string p_buttonName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "ShopEntry" );
        tParams.Add( "ScreenName", getScreenNameString( p_screenName ) );
        tParams.Add( "EntryButton", p_buttonName );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_PURCHASE, tParams );
    }

    public static void sendPurchaseEvent( TrackingPurchaseType p_purchaseType, string p_itemName )
    {
        if (!s_isEnabled)
        {
            return;
        }

        Dictionary<string, string> tParams = new Dictionary<string, string>();

        tParams.Add( "SubEvent", "Purchase" );

        if ( p_purchaseType == TrackingPurchaseType.PURCH_INGAME )
        {
            tParams.Add( "PurchaseType", "Ingame" );
        }
        else if ( p_purchaseType == TrackingPurchaseType.PURCH_IAP )
        {
            tParams.Add( "PurchaseType", "IAP" );
        }

        tParams.Add( "BoughtItem", p_itemName );

        addDefaultParams( tParams );

        TrackingManager.sendLog( TRACKTYPE_PURCHASE, tParams );
    }

    private static void addDefaultParams( Dictionary<string, string> p_params )
    {
        // Dictionary.Add throws on a key that is already present, so callers must not add
        // TotalTacos, EnergyDrinks or HighestScore themselves before this call.
        p_params.Add( "TotalTacos", SaveManager.getSaveDataManager().getTacosTotalCount().ToString() );
        p_params.Add( "EnergyDrinks", SaveManager.getSaveDataManager().getEnergyDrinkStockCount().ToString() );
        p_params.Add( "HighestScore", SaveManager.getSaveDataManager().getTopScore().ToString() );
    }

    private static string getScreenNameString( GameEnums.GameScreens p_screen )
    {
		// Maps each known screen to the name sent in payloads.
		switch( p_screen )
		{
			case GameEnums.GameScreens.GS_SPLASH :
            {
                return "Splash";
            }
            case GameEnums.GameScreens.GS_MAIN :
            {
                return "MainMenu";
            }
			case GameEnums.GameScreens.GS_INITIAL :
			{
				return "InitialPhase";
			}
			case GameEnums.GameScreens.GS_ACTION :
			{
				return "ActionPhase";
			}
			case GameEnums.GameScreens.GS_DEBRIEFING :
			{
				return "Debriefing";
			}
			case GameEnums.GameScreens.GS_SHOP :
			{
				return "Shop";
			}
			case GameEnums.GameScreens.GS_MISSIONS :
			{
				return "Missions";
			}
			case GameEnums.GameScreens.GS_SETTINGS :
			{
				return "Settings";
			}
			case GameEnums.GameScreens.GS_HELP :
			{
				return "Help";
			}
		}

        // Reached for any screen not listed above, which puts a null ScreenName value into the
        // payload.
        return null;
    }
    
} 
