namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// MainScreenPhases. State to keep track of the mainscreen game flow
	/// </summary>
    public enum MainScreenPhases
    {
        /// <summary>
        /// MSP_NONE is the default phase of the main screen flow.
        /// </summary>
        MSP_NONE,
        MSP_MAIN,
        MSP_INITIAL,
        MSP_ACTION,
        MSP_OVER,
        MSP_REVIVE
    }
}
