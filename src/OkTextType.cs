/// <summary>
/// Keys for OK popup texts: currency errors, transaction outcomes, no network, and none.
/// </summary>
public enum OkTextType { 

    OK_POPUP_TACOS_ERROR,
    OK_POPUP_ENERGY_DRINK_ERROR,
    OK_POPUP_TRANSACTION_FAILED,
    OK_POPUP_TRANSACTION_CANCELLED,
    OK_POPUP_TRANSACTION_SUCCESS,
    OK_POPUP_NONETWORK,
    OK_POPUP_TEXT_NONE,
};
