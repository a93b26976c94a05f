/// <summary>
/// Popup text.
/// </summary>
public enum popUpText 
{ 
    /// <summary>
    /// Kinds of text a popup can show.
    /// </summary>
    POPUP_TEXT_RETRY,
    POPUP_TEXT_BUYCONFIRM,
    POPUP_TEXT_EXITAP,
    POPUP_TEXT_EXITGAME,
};
