namespace Assets.Utils.MissionEnums
{
    /// <summary>
    /// Enum that defines all the "Targets" for objectives, for easy identification
    /// from within Objective, and ObjectiveController classes. Targets define "what
    /// can player collect/pickup/use to complete this mission?".
    /// </summary>
    public enum ObjectiveTargets
    {
        /// <summary>
        /// NONE is the default value, and ANY matches any target of the paired action.
        /// </summary>
        NONE,
        SCORE_VALUE,
        TACOS,
        POWERUP,
        LUCHA_RUSH,
        POWER_PLUS_FIVE,
        POWER_NORMAL_DASH,
        POWER_MEGA_DASH,
        POWER_BURRITO,
        POWER_HOMBREBOARD,
        POWER_2X_SCORE,
        STICKY_GUM,
        TUMBLE_WEED,
        OBSTACLE,
        HAWK,
        RAGING_BULL,
        ENERGY_DRINK,
        ANY

    }
}
