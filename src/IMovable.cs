using UnityEngine;

/// <summary>
/// IMovable interface.
/// </summary>
public interface IMovable 
{
    /// <summary>
    /// Moves everything on screen towards the left inorder for the game
    /// to feel like the player is always running forward.
    /// </summary>
    /// <param name="p_gameObj">P game object.</param>
    /// <param name="p_amount">P amount.</param>
    void moveLeft(GameObject p_gameObj, float p_amount);
}
