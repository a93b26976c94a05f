namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// Cheat options
    /// </summary>
    public enum CheatOptions
    {
        /// <summary>
        /// Whether cheats are enabled.
        /// </summary>
        CHEAT_NONE,
        CHEAT_USE
    }
}
