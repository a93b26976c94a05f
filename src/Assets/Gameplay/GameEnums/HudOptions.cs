namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// Hud options
    /// </summary>
    public enum HudOptions
    {
        /// <summary>
        /// Whether the HUD is enabled.
        /// </summary>
        HUD_NONE,
        HUD_USE
    }
}
