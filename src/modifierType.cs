/// <summary>
/// Variou modifier types.
/// </summary>
public enum modifierType 
{ 
    /// <summary>
    /// How a modifier is applied to a value.
    /// </summary>
    MODIFIER_NONE,
    MODIFIER_MULTIPLIER,
    MODIFIER_PLUS,
};
