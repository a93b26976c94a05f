namespace Assets.MainEnums
{
    /// <summary>
    /// Types of powerups the player can pickup
    /// </summary>
    public enum PowerTypes 
    {
        /// <summary>
        /// POW_NONE is the default, meaning no powerup.
        /// </summary>
        POW_NONE,
        POW_BURRITO,
        POW_BOARD,
        POW_DOUBLESCORE,
        POW_NORMAL_DASH,
        POW_MEGA_DASH,
        POW_PLUS_FIVE
    }
}
