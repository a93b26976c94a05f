using UnityEngine;

/// <summary>
/// IScrollable interface.
/// </summary>
public interface IScrollable 
{
    /// <summary>
    /// Sets the speed.
    /// </summary>
    /// <param name="p_speed">P speed.</param>
    void setSpeed(float p_speed);

    /// <summary>
    /// Updates the speed.
    /// </summary>
    /// <param name="p_speed">P speed.</param>
    void updateSpeed(float p_speed);

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    void initialize();

    /// <summary>
    /// Scrolls left.
    /// </summary>
    /// <param name="p_deltaTime">P delta time.</param>
    void scrollLeft(float p_deltaTime);
}
