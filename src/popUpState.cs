/// <summary>
/// Popup state.
/// </summary>
public enum popUpState 
{ 
    /// <summary>
    /// Movement states of a popup.
    /// </summary>
    POPUP_STATE_NONE,
    POPUP_STATE_MOVE_UP,
    POPUP_STATE_MOVE_DOWN,
    POPUP_STATE_MOVE_STOP,
};
