namespace Assets.Utils.MissionEnums
{
    /// <summary>
    /// Enum that defines all the "actions" for objectives, for easy identification
    /// from within Objective, and ObjectiveController classes. They define "what can
    /// the player do to beat this missions?".
    /// </summary>
    public enum ObjectiveActions
    {
        /// <summary>
        /// NONE is the default value. An objective pairs one of these actions with an
        /// ObjectiveTargets value.
        /// </summary>
        NONE,
        COLLECT,
        PICK_UP,
        SCORE,
        PERFORM,
        SPEND,
        USE,
        SINGLE_RUN,
        WITHOUT_JUMPING,
        JUMP_OVER,
        DODGE,
        DESTROY_OBSTACLES,
        OUTRUN,
        LEVEL,
        WITHOUT_POWER
    }
}
