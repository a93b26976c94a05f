namespace Assets.Gameplay.GameEnums
{
    /// <summary>
    /// Types of effect the player can apply
    /// </summary>
    public enum EffectTypes
    {
        /// <summary>
        /// EFX_NONE is the default, meaning no effect.
        /// </summary>
        EFX_NONE,
        EFX_SLOW,
        EFX_RUSH,
        EFX_REVIVE,
        EFX_RUSH_RECOVER
    }
}
