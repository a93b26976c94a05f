/// <summary>
/// Popup event.
/// </summary>
public enum popUpEvent 
{ 
    /// <summary>
    /// NULL is 0, so the default value means no answer.
    /// </summary>
    NULL = 0,
    POPUP_EVENT_YES,
    POPUP_EVENT_NO,
};
