namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// Types of slow obstacles through the level
    /// </summary>
    public enum SlowObstacleTypes
    {
        /// <summary>
        /// SOT_NONE is the default, meaning no obstacle.
        /// </summary>
        SOT_NONE,
        SOT_GUM,
        SOT_CORN,
        SOT_STONES
    }
}
