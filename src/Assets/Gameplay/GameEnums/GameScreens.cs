namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// Game screens. State to keep track of the game flow
	/// </summary>
    public enum GameScreens
    {
        /// <summary>
        /// GS_NONE is the default value before any screen is entered.
        /// </summary>
        GS_NONE,
        GS_SPLASH,
        GS_MAIN,
        GS_INITIAL,
        GS_ACTION,
        GS_DEBRIEFING,
        GS_SHOP,
        GS_MISSIONS,
        GS_SETTINGS,
        GS_HELP
    }
}
